/*
 * A reusable note view exposes note text, a line limit and an open command as bindable properties,
 * and handles two taps: one opens the note through the bound command, the other copies it to the
 * clipboard and shows a success toast. The clipboard and localizer services arrive through the
 * constructor, or come from the Prism container when XAML creates the view with no arguments.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Essentials.Interfaces;
using ALTEVO.CALLAREL.Client.Localization;
using ALTEVO.CALLAREL.Client.Views.Popups;
using ALTEVO.CALLAREL.Client.Models.Dialogs;
using Prism.Ioc;
using Prism.DryIoc;

namespace ALTEVO.CALLAREL.Client.Views.CustomControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NoteView : ContentView
    {
        #region Services

        private readonly IClipboard _clipboardService;
        private readonly ILocalizer _localizer;

        #endregion Services

        #region <========== Constructors ==========>

        /// <summary>
        /// XAML uses this parameterless constructor, so the Prism application and its container
        /// must be set up before the view is created.
        /// </summary>
        public NoteView() : this(PrismApplication.Current.Container.Resolve<IClipboard>(), PrismApplication.Current.Container.Resolve<ILocalizer>())
        {
            
        }

        public NoteView(IClipboard clipboardService, ILocalizer localizer)
        {
            InitializeComponent();

            // A missing service fails here at construction rather than later on the first copy
            // tap.
            _clipboardService = clipboardService ?? throw new ArgumentNullException(nameof(clipboardService));
            _localizer = localizer ?? throw new ArgumentNullException(nameof(localizer));
        }

        #endregion <========== Constructors ==========>

        #region <========== BindableProperties ==========>

        public static readonly BindableProperty NoteTextProperty = BindableProperty.Create("NoteText", typeof(string), typeof(NoteView), null, BindingMode.OneWay);
        public string NoteText
        {
            get { return (string)GetValue(NoteTextProperty); }
            set { SetValue(NoteTextProperty, value); }
        }

        /// <summary>
        /// Defaults to 3, and the binding is two-way, so a value set on the view flows back to the
        /// bound source.
        /// </summary>
        public static readonly BindableProperty MaxLinesProperty = BindableProperty.Create("MaxLines", typeof(int), typeof(NoteView), 3, BindingMode.TwoWay);
        public int MaxLines
        {
            get { return (int)GetValue(MaxLinesProperty); }
            set { SetValue(MaxLinesProperty, value); }
        }
        
        public static BindableProperty OpenNoteCommandProperty = BindableProperty.Create("OpenNoteCommand", typeof(ICommand), typeof(NoteView), null, BindingMode.OneWay);
        public ICommand OpenNoteCommand
        {
            get { return (ICommand)GetValue(OpenNoteCommandProperty); }
            set { SetValue(OpenNoteCommandProperty, value); }
        }

        #endregion <========== BindableProperties ==========>

        #region <========== Event handlers ==========>

        private void ShowNote_Clicked(object sender, EventArgs e)
        {
            // CanExecute receives null while Execute below receives NoteText. With no bound
            // command, the tap does nothing.
            if (OpenNoteCommand != null && OpenNoteCommand.CanExecute(null))
            {
                OpenNoteCommand.Execute(NoteText);
            }     
        }

        private async void CopyNote_Clicked(object sender, EventArgs e)
        {
            // The toast is awaited after the clipboard write, so a failed write shows no success
            // message.
            await _clipboardService.SetTextAsync(NoteText);
            await ToastPopupView.Show(new ToastConfig(_localizer.GetText("Dlg_NoteCopied"), ToastType.Success));
        }

        #endregion <========== Event handlers ==========>
    }
}
