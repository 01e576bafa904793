using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models.Dialogs;
using ALTEVO.CALLAREL.Client.Navigation;
using ALTEVO.CALLAREL.Client.Services;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Commands;
using Prism.Events;
using System;

namespace ALTEVO.CALLAREL.Client.ViewModels.Popups
{
    /// <summary>
    /// Base for popup view models: holds shared services and the busy state, and gives a close
    /// command that navigates back.
    /// </summary>
    public class BasePopupViewModel : BindableBase, INavigatedAware
    {
        #region --- Private fields ---

        private bool _isBusy;
        private string _busyText = String.Empty;

        #endregion

        #region --- Services ---

        protected ILocalizer Localizer { get; }
        protected INavigationManager NavigationService { get; }
        protected IAnalyticLogger Logger { get; }
        protected IEventAggregator EventAggr { get; }

        #endregion

        #region --- Commands ---

        /// <summary>
        /// Generic command called by all dialog cancel buttons.
        /// </summary>
        private DelegateCommand _closeCommand;
        public DelegateCommand CloseCommand =>
            _closeCommand ?? (_closeCommand = new DelegateCommand(async () => await NavigationService.NavigateBackAsync()));


        #endregion

        #region --- Properties ---

        /// <summary>
        /// Tells something is going on.
        /// </summary>
        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                // IsNotBusy is computed from IsBusy, so it is raised only when IsBusy really
                // changes.
                SetProperty(ref _isBusy, value, () => RaisePropertyChanged(nameof(IsNotBusy)));
            }
        }

        /// <summary>
        /// Text show parallel with IsBusy
        /// </summary>
        public string BusyText
        {
            get => _busyText;
            set
            {
                SetProperty(ref _busyText, value);
            }
        }

        /// <summary>
        /// Oposite to IsBusy - tells something can be activated.
        /// </summary>
        public bool IsNotBusy => !IsBusy;

        #endregion

        public BasePopupViewModel(BaseServices baseServices)
        {
            NavigationService = baseServices.NavigationService;
            Logger = baseServices.Logger;
            Localizer = baseServices.Localizer;
            EventAggr = baseServices.EventAggr;
        }

        #region --- Overrides of INavigatedAware ---

        public virtual void OnNavigatedTo(INavigationParameters parameters) { }

        public virtual void OnNavigatedFrom(INavigationParameters parameters) { }

        #endregion

        #region --- Protected helpers ---

        /// <summary>
        /// Set busy with text message. To set only IsBusy = true wihout test message use IsBusy propertytest directly.
        /// </summary>
        protected void SetIsBusy(string busyText = "")
        {
            IsBusy = true;
            if (!string.IsNullOrEmpty(busyText))
            {
                // Failures in setting the text are logged, not thrown, so the busy flag that is
                // already set stays set.
                try
                {
                    BusyText = busyText;
                }
                catch (Exception e)
                {
                    Logger.Log(AnalyticsName.Error, "BasePopupViewModel.BusyText_set - exception caught", e, LogPriority.Medium);
                }
            }
        }


        /// <summary>
        /// Set IsBusy to false. If you want seto to true use <see cref="SetIsBusy(string)"/>
        /// </summary>
        protected virtual void SetIsNotBusy()
        {
            // The text is cleared before IsBusy goes false, so the view never shows stale text
            // with the flag off.
            try
            {
                BusyText = String.Empty;
            }
            catch (Exception e)
            {
                Logger.Log(AnalyticsName.Error, "BasePopupViewModel.BusyText_set - exception caught", e, LogPriority.Medium);
            }

            IsBusy = false;
        }
        #endregion


    }
}
