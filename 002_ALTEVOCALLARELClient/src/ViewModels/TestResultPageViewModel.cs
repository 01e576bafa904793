/*
 * Shows test result lines passed in through navigation. Lines is set from the List<string>
 * navigation parameter when one is present.
 */
#region Using Directives

using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.ViewModels.Base;
using System.Collections.Generic;

#endregion

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class TestResultPageViewModel : BaseViewModel
    {
        #region Private Fields
        private List<string> _lines;
        #endregion Private Fields

        #region Public Constructors

        public TestResultPageViewModel(BaseServices baseServices) : base(baseServices)
        {
        }

        #endregion Public Constructors

        #region Public Properties

        public List<string> Lines
        {
            get { return _lines; }
            set { SetProperty(ref _lines, value, nameof(Lines)); }
        }

        public override void OnNavigatedTo(Prism.Navigation.INavigationParameters parameters)
        {
            var testResults = NavigationService.GetParameterValue<List<string>>(parameters);
            // When no list is passed, Lines keeps its earlier value, which is null on first use.
            if (testResults is {})
            {
                Lines = testResults;
            }
        }

        #endregion Public Properties
    }
}
