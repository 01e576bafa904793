/*
 * Shows a note in one of three modes: a formatted label, an HTML label, or a web view that renders
 * the HTML label's text. A click counter, taken modulo 3, picks the mode, and each button click
 * advances it. Whenever the HTML label's text changes, the web view content is rebuilt but stays
 * visible only in mode 2. A chip selection change runs the bound view model's toggle command.
 */
using System.ComponentModel;
using ALTEVO.CALLAREL.Client.Views.CustomControls;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ALTEVO.CALLAREL.Client.ViewModels;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotesContentView : ContentView
    {
        /// <summary>
        /// Starts at 0, which is the formatted-label mode.
        /// </summary>
        private int _statusCounter;
        
        public NotesContentView()
        {
            InitializeComponent();
            // Keeps the web view content in step with later text updates.
            NoteHtmlLabel.PropertyChanged += NoteHtmlLabel_PropertyChanged;
            
            _statusCounter = 0;
        }

        private void NoteHtmlLabel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "Text") return;
            
            SetWebViewSource();
            
            // For example, a counter of 5 gives 5 % 3 = 2, so the web view stays visible.
            WebView.IsVisible = _statusCounter % 3 == 2;
        }

        private void SetWebViewSource()
        {
            var htmlSource = new HtmlWebViewSource
            {
                Html = "<html><body>" + NoteHtmlLabel.Text + "</body></html>"
            };
            
            WebView.Source = htmlSource;
        }

        private void SfChipGroup_OnSelectionChanged(object sender, Syncfusion.Buttons.XForms.SfChip.SelectionChangedEventArgs e)
        {
            // With any other binding context, a selection change does nothing.
            if (BindingContext is NotesViewModel subtask)
            {
                subtask.ToggleNoteCommand.Execute();
            }
        }
        
        private void ToggleViewButtonClicked(object sender, System.EventArgs e)
        {
            _statusCounter += 1;

            // For example, the third click gives 3 % 3 = 0, which returns to the formatted label.
            var status = _statusCounter % 3;
            
            switch (status)
            {
                case 0:
                    ToggleViewButton.Text = "\uE86F";
                    break;
                case 1:
                    ToggleViewButton.Text = "\uE4F3";
                    break;
                case 2:
                    ToggleViewButton.Text = "\uEB7E";
                    // Rebuilds the content on entering mode 2, so it shows the current text.
                    SetWebViewSource();
                    break;
                default:
                    ToggleViewButton.Text = "\uE86F";
                    break;
            }
            
            NoteFormattedLabel.IsVisible = status == 0;
            NoteHtmlLabel.IsVisible = status == 1;
            
            // The scroll view holds both labels and is hidden only in mode 2.
            ScrollView.IsVisible = NoteFormattedLabel.IsVisible || NoteHtmlLabel.IsVisible;
            WebView.IsVisible = status == 2;
        }
    }
}
