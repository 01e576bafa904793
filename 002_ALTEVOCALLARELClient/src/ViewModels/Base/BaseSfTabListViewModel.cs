/*
 * Base for tabbed list view models that live in a navigation region. Setting IsActive raises
 * IsActiveChanged, which the class handles itself in OnActiveChanged. On activation it subscribes
 * to the data-sync started and ended events. On deactivation it clears the busy flag and drops all
 * subscriptions. A sync start sets IsSynchronizing. A sync end clears it and reloads the list
 * through LoadItemsCommand, but only while the view is active and marked as the top page.
 */
using Prism;
using Prism.Events;
using Prism.Regions.Navigation;
using ALTEVO.CALLAREL.Client.ViewModels;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Services;
using System;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Extensions;


namespace ALTEVO.CALLAREL.Client.ViewModels.Base
{
    public abstract class BaseSfTabListViewModel<T> : BaseListViewModel<T>, IActiveAware, IRegionAware where T : class, IBaseEntity
    {
        #region Fields
        /// <summary>
        /// Starts true and is set back to true on each region navigation; reloads after sync depend
        /// on it.
        /// </summary>
        protected bool _isTopPage = true;

        /// <summary>
        /// Indicates if the view model has been initialized.
        /// </summary>
        protected bool HasInitialized { get; set; }

        private DataSyncEndedEvent _dataSyncEndedEvent;
        private DataSyncStartedEvent _dataSyncStartedEvent;

        private bool _isActive;
        
        private bool _isSynchronizing;

        private string _contextName;
        #endregion Fields

        public BaseSfTabListViewModel(BaseServices baseServices, ALTEVO.CALLAREL.Client.Interfaces.Settings.ISortSettings sortSettings) : base(baseServices, sortSettings)
        {
            // The class listens to its own event so that changing IsActive drives event
            // subscription; Destroy detaches this handler.
            IsActiveChanged += OnActiveChanged;

            // The event instances are fetched once so the same objects are subscribed on every
            // activation.
            _dataSyncEndedEvent = EventAggr.GetEvent<DataSyncEndedEvent>();
            _dataSyncStartedEvent = EventAggr.GetEvent<DataSyncStartedEvent>();
        }

        #region Events

        public event EventHandler IsActiveChanged;

        #endregion Events

        #region Properties

        /// <summary>
        /// Gets or sets whether this view is the current active view in region.
        /// </summary>
        public bool IsActive
        {
            get => _isActive;
            // The callback runs only when the value actually changes, so repeated assignments do
            // not resubscribe.
            set => SetProperty(ref _isActive, value, RaiseIsActiveChanged);
        }
                
        public bool IsSynchronizing
        {
            get => _isSynchronizing;
            set => SetProperty(ref _isSynchronizing, value);
        }
        #endregion Properties
        #region Methods

        public virtual void OnActiveChanged(object sender, EventArgs args)
        {
            if (IsActive)
            {
                //Subscribe to events 
                StoreSubscribedEvent(_dataSyncEndedEvent, _dataSyncEndedEvent.Subscribe(OnDataSynced, ThreadOption.UIThread));
                StoreSubscribedEvent(_dataSyncStartedEvent, _dataSyncStartedEvent.Subscribe(OnDataSyncStarted, ThreadOption.UIThread));
            }
            else
            {
                //Reset busy flag 
                SetIsNotBusy();
                //Unsubscribe to events 
                UnsubscribeAllEvents();
            }
        }

        protected virtual void OnDataSyncStarted()
        {
            IsSynchronizing = true;
        }

        /// <summary>
        /// Raises the IsActiveChanged event.
        /// </summary>
        protected virtual void RaiseIsActiveChanged()
        {
            IsActiveChanged?.Invoke(this, EventArgs.Empty);
        }

        public virtual void OnDataSynced()
        {
            Logger.Log(AnalyticsName.DataLoad, $"On data sync called on {GetType().Name}", LogType.Event, LogLevel.Debug);
            IsSynchronizing = false;
            // Inactive tabs and pages that are not on top only reset the flag and skip the reload.
            if (IsActive && _isTopPage)
            {
                _LoadData();
            }
        }

        private void _LoadData()
        {
            // The CanExecute check keeps a reload from starting while the command refuses to run.
            if (LoadItemsCommand != null && LoadItemsCommand.CanExecute())
                LoadItemsCommand.Execute();
        }

        public override void Destroy()
        {
            IsActiveChanged -= OnActiveChanged;
            base.Destroy();
        }

        public virtual void OnNavigatedTo(Prism.Regions.Navigation.INavigationContext navigationContext)
        {
            _contextName = navigationContext.NavigatedName();
            _isTopPage = true;
        }

        public virtual bool IsNavigationTarget(Prism.Regions.Navigation.INavigationContext navigationContext)
        {
            // Returning true lets the region reuse this instance for any navigation request.
            return true;
        }

        public virtual void OnNavigatedFrom(Prism.Regions.Navigation.INavigationContext navigationContext)
        {
        }

        #endregion Methods
    }
}
