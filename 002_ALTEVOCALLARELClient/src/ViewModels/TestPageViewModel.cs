/*
 * Shows the list of test definitions supplied by a test service, and shows an info dialog for
 * every DisplayDialogEvent message while the view model exists. The dialog subscription is made in
 * the constructor and removed in Destroy using its stored token. The test service is resolved
 * lazily, and its list is fetched only the first time the page is navigated to. Later navigations
 * keep the list already held.
 */
#region Using Directives
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Stock;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.Services.TestDefinitions;
using ALTEVO.CALLAREL.Client.ViewModels.Base;
using Prism.Commands;
using Prism.Navigation;
using System.Collections.Generic;
using ALTEVO.CALLAREL.Client.Extensions;

#endregion

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class TestPageViewModel : BaseViewModel
    {
        #region Private Fields

        /// <summary>
        /// Through Lazy, the test service is not created until OnNavigatedTo first reads Value.
        /// </summary>
        private readonly
            System.Lazy<ITestService>     _testService;
        private          List<TestDefinitionBase> _testList;
        private readonly Prism.Events.SubscriptionToken _dialogSubscriptionToken;

        #endregion Private Fields

        #region Public Constructors

        public TestPageViewModel(BaseServices baseServices,
            System.Lazy<ITestService> testService) : base(baseServices)
        {
            _testService = testService;
            // The token is kept so Destroy can remove exactly this handler. Each message's Message
            // and Title are passed to ShowInfoAsync.
            _dialogSubscriptionToken = EventAggr.GetEvent<DisplayDialogEvent>()
                                                .Subscribe(async (msg) => await ShowInfoAsync(msg.Message, msg.Title));

        }

        #endregion Public Constructors

        #region Public Properties

        public List<TestDefinitionBase> TestList
        {
            get { return _testList; }
            set { SetProperty(ref _testList, value, nameof(TestList)); }
        }
        #endregion Public Properties

        #region Public Methods

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // The null check makes GetTestList run only once per view model instance.
            if(TestList == null)
            {
                TestList = _testService.Value.GetTestList();
            }
        }

        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        public override void Destroy()
        {
            // The dialog handler is unsubscribed before base cleanup runs, so no message reaches
            // this view model afterwards.
            EventAggr.GetEvent<DisplayDialogEvent>().Unsubscribe(_dialogSubscriptionToken);
            base.Destroy();
        }

        #endregion Public Methods
    }
}
