/*
 * Receives scan parameters from navigation, shows a localized label for the scan action, and hands
 * the parameters back to the previous page when the code is returned. OnNavigatedTo sets
 * ScanningParams, whose setter derives ActionTypeString, and ReturnCodeCommand navigates back
 * carrying ScanningParams as the result.
 */
using System;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Services;
using Prism.Commands;
using Prism.Navigation;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class CodeScanPageViewModel : BaseViewModel
    {
        #region Private fields

        private CodeScanParams _scanningParams;
        private bool _hasTorch;
        private string _actionTypeString;

        private DelegateCommand _returnCodeCommand;

        #endregion Private fields

        #region Public properties

        public CodeScanParams ScanningParams
        {
            get => _scanningParams;
            set
            {
                SetProperty(ref _scanningParams, value);
                // The label is recomputed on every assignment, so it always follows the current
                // params. With null params the null-conditional skips the whole chain, and null is
                // passed to Localizer.GetText.
                ActionTypeString = Localizer.GetText(ScanningParams?.CodeScanActionType.GetDescription());
            }
        }

        public bool HasTorch
        {
            get => true;
            set => SetProperty(ref _hasTorch, value);
        }

        public string ActionTypeString
        {
            get => _actionTypeString;
            set => SetProperty(ref _actionTypeString, value);
        }
        #endregion Public properties

        public CodeScanPageViewModel(BaseServices baseServices) : base(baseServices) { }



        #region Commands

        /// <summary>
        /// The command is created on first access and cached. It passes ScanningParams as the
        /// result of navigating back.
        /// </summary>
        public DelegateCommand ReturnCodeCommand => _returnCodeCommand ?? (_returnCodeCommand = new DelegateCommand(async () => await NavigationService.NavigateBackAsync(ScanningParams)));

        #endregion Commands

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            ScanningParams = NavigationService.GetParameterValue<CodeScanParams>(parameters);
        }


        public override void Destroy()
        {
            _returnCodeCommand = null;

            base.Destroy();
        }
    }
}
