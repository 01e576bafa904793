namespace ALTEVO.CALLAREL.Client.Views
{
	using Xamarin.Essentials;
	using Localization;
	using Newtonsoft.Json;
	using Syncfusion.XForms.Buttons;
	using Xamarin.Forms.Xaml;
	using Xamarin.Forms;
	using ViewModels;

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class WorkingTimeFilterPage : ContentPage
	{
		/// <summary>
		/// Initializes a new instance of the WorkingTimeFilterPage class.
		/// </summary>
		public WorkingTimeFilterPage()
		{
			// Builds the compiled XAML tree; named elements such as mainGrid are null until this
			// call returns.
			InitializeComponent();
		}
	}
}
