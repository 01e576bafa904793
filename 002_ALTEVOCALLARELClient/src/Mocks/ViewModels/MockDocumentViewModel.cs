/*
 * Backs a placeholder document page. On navigation it reads a string parameter as the title and
 * shows a line of content that names it.
 */
using ALTEVO.CALLAREL.Client.Services;
using Prism.Navigation;

namespace ALTEVO.CALLAREL.Client.Mocks.ViewModels
{
    public class MockDocumentViewModel : Client.ViewModels.BaseViewModel
    {

        public MockDocumentViewModel(BaseServices baseServices) : base(baseServices)
        {

        }

        private string _title;

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        private string _contentString;

        public string ContentString
        {
            get => _contentString;
            set => SetProperty(ref _contentString, value);
        }


        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Reads the string value from the navigation parameters through the NavigationService
            // helper. A title of Report gives the content: Mock page for document "Report".
            string title = NavigationService.GetParameterValue<string>(parameters);
            Title = title;
            ContentString = $"Mock page for document \"{title}\"";
        }
    }
}
