/*
 * Tab base view model that loads data while its tab is active and reloads it when a data sync
 * ends. Setting IsActive raises IsActiveChanged, which the constructor wires to OnActiveChanged.
 * Activation runs LoadDataCommand and subscribes to DataSyncEndedEvent on the UI thread.
 * Deactivation clears the busy state and drops all stored subscriptions. OnDataSynced reloads only
 * while the tab is active, and Destroy unhooks the handler.
 */
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Services;
using Prism.Commands;
using Prism.Events;
using Prism;
using System;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
	public abstract class BaseSfTabViewModel : BaseViewModel, IActiveAware, Prism.Regions.Navigation.IRegionAware
	{
		#region Fields
		bool _isActive;
		DataSyncEndedEvent _dataSyncEndedEvent;
		#endregion

		#region ctor.
		protected BaseSfTabViewModel(BaseServices baseServices) : base(baseServices)
		{
			IsActiveChanged += OnActiveChanged;
			_dataSyncEndedEvent = EventAggr.GetEvent<DataSyncEndedEvent>();
		}
		#endregion

		#region Public Properties
		public bool IsActive
		{
			get { return _isActive; }
			// SetProperty invokes RaiseIsActiveChanged only when the value actually changes, so
			// assigning the same state again does not reload or resubscribe.
			set { SetProperty(ref _isActive, value, RaiseIsActiveChanged); }
		}

		//for active aware interface
		protected bool HasInitialized { get; set; }

		#endregion

		#region Public Methods
		public event EventHandler IsActiveChanged;

		//for active aware interface
		public virtual void OnActiveChanged(object sender, EventArgs args)
		{
			if (IsActive)
			{
				_LoadData();
				// The subscription token is stored so that UnsubscribeAllEvents can release it
				// when the tab turns inactive. Each new activation subscribes again.
				StoreSubscribedEvent(_dataSyncEndedEvent, _dataSyncEndedEvent.Subscribe(OnDataSynced, ThreadOption.UIThread));
			}
			else
			{
				SetIsNotBusy();
				// Unsubscribe all, if this tab is not active anymore.
				UnsubscribeAllEvents();
			}
		}

		protected virtual void RaiseIsActiveChanged()
		{
			IsActiveChanged?.Invoke(this, EventArgs.Empty);
		}
		public virtual void OnDataSynced()
		{
			Logger.Log(AnalyticsName.DataLoad, $"On data sync called on {GetType().Name}");

			if (IsActive)
			{
				_LoadData();
			}
		}

		//some of the views need to detect whether the view was cold initialized
		public virtual void OnNavigatedTo(Prism.Regions.Navigation.INavigationContext navigationContext)
		{
		}

		//some of the views need to detect whether the view was cold initialized
		public virtual bool IsNavigationTarget(Prism.Regions.Navigation.INavigationContext navigationContext)
		{
			return true;
		}

		public virtual void OnNavigatedFrom(Prism.Regions.Navigation.INavigationContext navigationContext)
		{
		}

		public override void Destroy()
		{
			IsActiveChanged -= OnActiveChanged;
			base.Destroy();
		}

		#endregion

		private void _LoadData()
		{
			// A subclass may return null or a command that cannot run. In either case nothing is
			// loaded.
			if (LoadDataCommand != null && LoadDataCommand.CanExecute())
				LoadDataCommand.Execute();
		}

		public abstract DelegateCommand LoadDataCommand { get; }
	}
}
