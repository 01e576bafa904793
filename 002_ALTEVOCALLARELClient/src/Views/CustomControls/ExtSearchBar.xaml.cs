/*
 * A collapsible search control: it starts collapsed with only an open button showing, expands to
 * an entry with clear and close buttons when opened, and collapses again on close. Typed text is
 * copied into the two-way Text property and passed on through the TextChanged event and
 * TextChangedCommand. Close sets Text to null and collapses, then signals CloseTapped and
 * SearchClosedCommand; clear empties the entry, refocuses it and signals ClearTapped and
 * SearchClearedCommand. In each handler the event fires before the command, and a command runs
 * only when it is set and its CanExecute returns true.
 */
using System;
using System.Windows.Input;
using Syncfusion.XForms.Border;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views.CustomControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ExtSearchBar : ContentView
	{
        public static BindableProperty PlaceholderProperty = BindableProperty.Create("Placeholder", typeof(string), typeof(ExtSearchBar), null, BindingMode.OneWay);

        public string Placeholder
        {
            get { return (string)GetValue(PlaceholderProperty); }
            set { SetValue(PlaceholderProperty, value); }
        }

        /// <summary>
        /// Two-way, so a bound view model gets the text that SearchBarEntry_TextChanged writes
        /// here.
        /// </summary>
        public static BindableProperty TextProperty = BindableProperty.Create("Text", typeof(string), typeof(ExtSearchBar), null, BindingMode.TwoWay);

	    public event EventHandler<TextChangedEventArgs> TextChanged;

	    public event EventHandler<EventArgs> CloseTapped;

	    public event EventHandler<EventArgs> ClearTapped;
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public static BindableProperty TextChangedCommandProperty = BindableProperty.Create("TextChangedCommand", typeof(ICommand), typeof(ExtSearchBar), null, BindingMode.OneWay);

        public ICommand TextChangedCommand
        {
            get { return (ICommand)GetValue(TextChangedCommandProperty); }
            set { SetValue(TextChangedCommandProperty, value); }
        }

        public static BindableProperty SearchClosedCommandProperty = BindableProperty.Create("SearchClosedCommand", typeof(ICommand), typeof(ExtSearchBar), null, BindingMode.OneWay);

        public ICommand SearchClosedCommand
        {
            get { return (ICommand)GetValue(SearchClosedCommandProperty); }
            set { SetValue(SearchClosedCommandProperty, value); }
        }


        public static BindableProperty SearchClearedCommandProperty = BindableProperty.Create("SearchClearedCommand", typeof(ICommand), typeof(ExtSearchBar), null, BindingMode.OneWay);

        public ICommand SearchClearedCommand
        {
            get { return (ICommand)GetValue(SearchClearedCommandProperty); }
            set { SetValue(SearchClearedCommandProperty, value); }
        }

        public ExtSearchBar()
        {
	        InitializeComponent();

	        _Init();
        }

	    /// <summary>
	    /// Shared by the constructor and the close handler, so both start from the same collapsed
	    /// state.
	    /// </summary>
	    private void _Init()
	    {
		    SearchBarEntry.Unfocus();

		    SearchBarEntry.IsVisible = false;
	        SearchBarClearButton.IsVisible = false;
	        SearchBarCloseButton.IsVisible = false;
	        SearchBarOpenButton.IsVisible = true;
	    }

	    private void SearchBarOpenButton_OnTapped(object sender, EventArgs e)
	    {
	        SearchBarOpenButton.IsVisible = false;
	        SearchBarCloseButton.IsVisible = true;
	        SearchBarEntry.IsVisible = true;
	        SearchBarClearButton.IsVisible = true;

	        // Focus is requested only after the entry has been made visible.
	        SearchBarEntry.Focus();

        }

	    private void SearchBarCloseButton_OnTapped(object sender, EventArgs e)
	    {
		    // Cleared before collapsing, so bound consumers see null before the close event and
		    // command run.
		    Text = null;

		    _Init();

		    CloseTapped?.Invoke(this, e);

            if (SearchClosedCommand != null && SearchClosedCommand.CanExecute(null))
		        SearchClosedCommand.Execute(null);
	    }

	    private void SearchBarClearButton_OnTapped(object sender, EventArgs e)
	    {
	        // Clears the entry rather than Text and keeps the bar open, so typing can resume at
	        // once.
	        SearchBarEntry.Text = null;
	        SearchBarEntry.Focus();

		    ClearTapped?.Invoke(this, e);

            if (SearchClearedCommand != null && SearchClearedCommand.CanExecute(null))
	            SearchClearedCommand.Execute(null);
        }

	    private void SearchBarEntry_TextChanged(object sender, TextChangedEventArgs e)
	    {
		    Text = e.NewTextValue;

		    TextChanged?.Invoke(this, e);

            // The new text is passed to both CanExecute and Execute: typing "b" after "a" passes
            // "ab".
            if (TextChangedCommand != null && TextChangedCommand.CanExecute(e.NewTextValue))
		        TextChangedCommand.Execute(e.NewTextValue);
	    }
    }
}
