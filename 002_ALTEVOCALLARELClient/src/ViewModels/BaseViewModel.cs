/*
 * Abstract base for view models that takes its shared services from one BaseServices bundle and
 * gives subclasses a busy flag and text for binding, task wrappers, dialog, popup and toast
 * helpers, display of FluentResults outcomes, connectivity and permission checks, and navigation
 * commands. RunSafe and RunSafeWithResult set the busy state, await the task, clear the state, and
 * show either the exception or the result through the dialog helpers. The dialog helpers set
 * IsDialogOpen while a dialog is shown, and the home command does nothing while it is set. Event
 * subscriptions are kept in Events: OnAppearing adds the language-change subscription, and
 * OnDisappearing and Destroy remove all of them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models.Dialogs;
using ALTEVO.CALLAREL.Client.Navigation;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.Views.Popups;
using FluentResults;
using Prism.AppModel;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using Prism.Services.Dialogs;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Essentials.Interfaces;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
	public abstract class BaseViewModel : BindableBase, IInitializeAsync, INavigatedAware, IPageLifecycleAware, IDestructible
	{
		private LanguageChangedEvent _languageChangedEvent;

		/// <summary>
		/// Prefix placed before each error reason line, so one error "A" with reason "B" is shown
		/// as "A" followed by "• B".
		/// </summary>
		public const string ErrorReasonDisplayTab = "• ";

		/// <summary>
		/// Keyed by event instance, so each event holds at most one stored token;
		/// StoreSubscribedEvent and UnsubscribeAllEvents maintain it.
		/// </summary>
		protected Dictionary<EventBase, SubscriptionToken> Events;

		protected INavigationManager NavigationService { get; }
		protected ILocalizer Localizer { get; }
		protected IPageDialogService PageDialogService { get; }
		protected IDialogService DialogService { get; }
		protected IEventAggregator EventAggr { get; }
		protected IAnalyticLogger Logger { get; }
		protected IApplicationSettings BasicAppSettings { get; }
		protected IConnectivity ConnectivityService { get; }

		/// <summary>
		/// True while a dialog from these helpers is showing, and for the settle delay after most
		/// of them; NavigateHomeCommand is ignored while it is set.
		/// </summary>
		protected bool IsDialogOpen = false;

		/// <summary>
		/// Milliseconds waited after a dialog closes before the helper returns.
		/// </summary>
		private int _PrismNavigationProblemDelay = 450;

		protected BaseViewModel(BaseServices baseServices)
		{
			PageDialogService = baseServices.PageDialogService;
			NavigationService = baseServices.NavigationService;
			Localizer = baseServices.Localizer;
			EventAggr = baseServices.EventAggr;
			Logger = baseServices.Logger;
			BasicAppSettings = baseServices.BasicAppSettings;
			DialogService = baseServices.DialogService;
			ConnectivityService = baseServices.ConnectivityService;

			Events = new Dictionary<EventBase, SubscriptionToken>();
			// Starts with the localizer's culture so bindings have a value before any language
			// change arrives.
			CurrentCulture = Localizer.CurrentCulture;
			// Fetched once and reused, so OnAppearing subscribes to the same event instance each
			// time and StoreSubscribedEvent can find and replace the earlier token.
			_languageChangedEvent = EventAggr.GetEvent<LanguageChangedEvent>();
		}

		public async Task<Result<T>> RunSafeWithResult<T>(Task<Result<T>> task, string busyMessage = null)
		{
			// A null message becomes an empty string, which leaves any existing BusyText unchanged
			// (see SetIsBusy).
			SetIsBusy(busyMessage ?? string.Empty);

			Result<T> taskResult = await task;
			SetIsNotBusy();
			// Shows an error dialog on failure, or success messages or a toast on success, before
			// the result is returned to the caller.
			await ShowResultAsync(taskResult);
			return taskResult;
		}

		public async Task RunSafe(Task task, string busyMessage = null, string errorMessage = null)
		{
			try
			{
				// On this early return the passed task is not awaited here. The finally block
				// still runs, so the busy state is cleared.
				if (IsBusy)
				{
					return;
				}
				SetIsBusy(busyMessage ?? string.Empty);
				await task;
			}
			catch (Exception ex)
			{
				// Busy is cleared before the exception dialog so the indicator does not sit over
				// it. The dialog helper also clears it.
				SetIsNotBusy();
				// The caller's message is used as both the dialog title and the log text, and the
				// localized data-load message is used when none is given.
				string errorMsg = errorMessage ?? Localizer.GetText("Err_DataLoadFailed");
				await ShowExceptionAsync(ex, errorMsg);
				Logger.Log(AnalyticsName.Error, $"{errorMsg} task", ex, LogPriority.High);
			}
			finally
			{
				SetIsNotBusy();
			}
		}

		#region PRISM INIT
		/// <summary>
		/// Default does nothing and returns an already completed task, so overrides do not need to
		/// call the base method.
		/// </summary>
		public virtual Task InitializeAsync(INavigationParameters parameters)
		{
			return Task.FromResult<object>(null);
		}
		#endregion

		#region PRISM NAVIGATION
		public virtual void OnNavigatedTo(INavigationParameters parameters)
		{
		}

		public virtual void OnNavigatedFrom(INavigationParameters parameters)
		{
		}
		#endregion

		#region PRISM IPageLifecycleAware
		/// <summary>
		/// Subscribes only while the page is visible. Overrides should call the base method to keep
		/// language updates.
		/// </summary>
		public virtual void OnAppearing()
		{
			StoreSubscribedEvent(_languageChangedEvent, _languageChangedEvent.Subscribe(OnLanguageChanged));
		}

		public virtual void OnDisappearing()
		{
			UnsubscribeAllEvents();
		}
		#endregion

		#region PRISM IDestructible
		public virtual void Destroy()
		{
			UnsubscribeAllEvents();
		}
		#endregion

		#region EVENT SUBSCRIPTIONS
		public void UnsubscribeAllEvents()
		{
			// Handles a null or empty dictionary, so repeated OnDisappearing and Destroy calls do
			// nothing.
			if (Events == null || Events.Count == 0) return;
			foreach (var item in Events)
			{
				item.Key.Unsubscribe(item.Value);
			}
			Events.Clear();
		}

		protected void StoreSubscribedEvent(EventBase newEvent, SubscriptionToken subscriptionToken)
		{
			if (Events == null) Events = new Dictionary<EventBase, SubscriptionToken>();

			// If the same event already has a token, that subscription is removed first. Calling
			// OnAppearing twice therefore leaves one handler, not two.
			if (Events.TryGetValue(newEvent, out var subscription)) newEvent.Unsubscribe(subscription);

			Events[newEvent] = subscriptionToken;
		}
		#endregion

		/// <summary>
		/// Waits the given milliseconds, 500 by default, and then publishes DataLoadedEvent with no
		/// payload.
		/// </summary>
		protected async Task RaiseDataLoaded(int delay = 500)
		{
			await Task.Delay(delay);
			EventAggr.GetEvent<DataLoadedEvent>().Publish();
		}

		public async Task<bool> IsOnlineAsync(string message, string tryAgainButton = null, string cancelButton = null)
		{
			bool closePopup;
			// Checks connectivity, then shows the offline dialog. The loop repeats while the
			// dialog returns true (the try-again button) and returns false once it returns false,
			// so the result is true only when a check finds a connection.
			do
			{
				if (ConnectivityService.IsConnected())
				{
					return true;
				}

				closePopup = await ShowDialogAsync(
					Localizer.GetText("Dlg_YouAreOffline"),
					message,
						tryAgainButton.IsNullOrEmpty() ? Localizer.GetText("Dlg_TryAgain") : tryAgainButton,
						cancelButton.IsNullOrEmpty() ? Localizer.GetText("Dlg_Cancel") : cancelButton);
			}
			while (closePopup);

			return false;
		}

		public async Task<bool> IsOnlineCanContinueAsync(string message, string retryButton = null, string continueButton = null)
		{
			bool retry;
			// Every exit returns true. It returns either when a connection is found or when the
			// dialog returns false (the continue button). For example, while offline, tapping try
			// again and then continue rechecks once and then returns true.
			do
			{
				if (ConnectivityService.IsConnected())
				{
					return true;
				}

				retry = await ShowDialogAsync(
					Localizer.GetText("Dlg_YouAreOffline"),
					message,
						retryButton.IsNullOrEmpty() ? Localizer.GetText("Dlg_TryAgain") : retryButton,
						continueButton.IsNullOrEmpty() ? Localizer.GetText("Dlg_Continue") : continueButton);

				if (retry == false)
				{
					return true;
				}
			}
			while (retry);
			return true;
		}

		#region DIALOGS
		protected async Task<string> ShowPromptAsync(string title, string message, string headerText = null, string acceptButtonText = null, string cancellationButtonText = null, Xamarin.Forms.Keyboard keyboard = null)
		{
			// Clears the busy state so the indicator does not cover the prompt.
			SetIsNotBusy();
			IsDialogOpen = true;
			var promptParams = new PromptParams
			{
				Header = headerText,
				Title = title,
				Message = message,
				OkLabel = acceptButtonText ?? this.Localizer.GetText("Dlg_OK"),
				CancelLabel = cancellationButtonText ?? this.Localizer.GetText("Dlg_Cancel"),
				Keyboard = keyboard ?? Xamarin.Forms.Keyboard.Default
			};
			var param = new DialogParameters
			{
				promptParams
			};
			// With ConfigureAwait(false), the code after this await may run off the original
			// synchronization context, and that includes setting IsDialogOpen.
			var result = await DialogService.ShowDialogAsync(NavigationConstants.Prompt, param).ConfigureAwait(false);
			IsDialogOpen = false;
			string promptResult = null;
			// Returns the entered string only when the result carries a true boolean parameter. It
			// returns null when that flag is false or missing, or when the result or its
			// parameters are null.
			if (result?.Parameters?.GetParameterValue<bool>() ?? false) promptResult = result?.Parameters?.GetParameterValue<string>();
			// A fixed 300 ms pause before the caller gets the text.
			await Task.Delay(300);
			return promptResult;
		}

		protected async Task<bool> ShowDialogAsync(string title, string message, string acceptButtonText = null, string cancellationButtonText = null)
		{
			SetIsNotBusy();
			IsDialogOpen = true;
			AlertDialogConfig alertDialogConfig = new AlertDialogConfig
			{
				Title = title,
				Message = message,
				OkLabel = acceptButtonText ?? this.Localizer.GetText("Dlg_OK"),
				CancelLabel = cancellationButtonText
			};

			var popup = new AlertDialogPopupView(alertDialogConfig);
			await PopupNavigation.Instance.PushAsync(popup, true);

			// Resumes on the captured context, and the awaited value is the value that closed the
			// popup.
			bool result = await popup.PopupClosedTask.ConfigureAwait(true);

			// Here IsDialogOpen is cleared before the settle delay; the MsgDialog helpers below
			// clear it after the delay.
			IsDialogOpen = false;
			await Task.Delay(_PrismNavigationProblemDelay);
			return result;
		}

		/// <summary>
		/// Unlike ShowExceptionAsync, this does not clear the busy state itself; ShowResultAsync
		/// clears it before calling this.
		/// </summary>
		protected async Task ShowErrorAsync(string message, string subtitle = null)
		{
			var msgDialogParams = new MsgDialogParams
			{
				Title = subtitle,
				Message = message,
				MessageType = MsgDialogType.Error
			};
			var param = new DialogParameters { msgDialogParams };
			IsDialogOpen = true;
			await DialogService.DisplayDialogAsync(NavigationConstants.MsgDialog, param).ConfigureAwait(false);
			await Task.Delay(_PrismNavigationProblemDelay);
			IsDialogOpen = false;
		}

		protected async Task<bool> ShowErrorAsyncOkCancel(string message, string subtitle = null, string okLabel = null, string cancelLabel = null, MsgDialogType messageType = MsgDialogType.Error)
		{
			var msgDialogParams = new MsgDialogParams
			{
				Title = subtitle,
				Message = message,
				MessageType = messageType,
				OkLabel = okLabel ?? this.Localizer.GetText("Dlg_OK"),
				CancelLabel = cancelLabel ?? this.Localizer.GetText("Dlg_Cancel")
			};
			var param = new DialogParameters { msgDialogParams };
			IsDialogOpen = true;
			// Awaits a typed boolean result from the message dialog, with both labels set to the
			// localized defaults when omitted.
			var result = await DialogService.DisplayDialogAsync<bool>(NavigationConstants.MsgDialog, param).ConfigureAwait(false);
			await Task.Delay(_PrismNavigationProblemDelay);
			IsDialogOpen = false;
			return result;
		}

		protected async Task ShowExceptionAsync(Exception ex, string title = null)
		{
			// Clears busy so RunSafe and navigation failures are shown without the indicator.
			SetIsNotBusy();

			var msgDialogParams = new MsgDialogParams
			{
				Exception = ex,
				Title = title,
				Message = ex.Message,
			};
			var param = new DialogParameters { msgDialogParams };
			IsDialogOpen = true;
			await DialogService.DisplayDialogAsync(NavigationConstants.MsgDialog, param).ConfigureAwait(false);
			await Task.Delay(_PrismNavigationProblemDelay);
			IsDialogOpen = false;
		}

		protected async Task ShowWarningAsync(string message, string subtitle = null)
		{
			var msgDialogParams = new MsgDialogParams
			{
				MessageType = MsgDialogType.Warning,
				Title = subtitle,
				Message = message
			};
			var param = new DialogParameters { msgDialogParams };
			IsDialogOpen = true;
			await DialogService.DisplayDialogAsync(NavigationConstants.MsgDialog, param).ConfigureAwait(false);
			await Task.Delay(_PrismNavigationProblemDelay);
			IsDialogOpen = false;
		}

		protected async Task ShowInfoAsync(string message, string subtitle = null)
		{
			var msgDialogParams = new MsgDialogParams
			{
				MessageType = MsgDialogType.Info,
				Title = subtitle,
				Message = message
			};
			var param = new DialogParameters { msgDialogParams };
			IsDialogOpen = true;
			await DialogService.DisplayDialogAsync(NavigationConstants.MsgDialog, param).ConfigureAwait(false);
			await Task.Delay(_PrismNavigationProblemDelay);
			IsDialogOpen = false;
		}

		protected async Task ShowSuccessAsync(string message, string subtitle = null)
		{

			var msgDialogParams = new MsgDialogParams
			{
				MessageType = MsgDialogType.Success,
				Title = subtitle,
				Message = message
			};
			var param = new DialogParameters { msgDialogParams };
			IsDialogOpen = true;
			await DialogService.DisplayDialogAsync(NavigationConstants.MsgDialog, param).ConfigureAwait(false);
			await Task.Delay(_PrismNavigationProblemDelay);
			IsDialogOpen = false;
		}


		protected async Task ShowToastAsync(string message, ToastType toastType, int durationInMilliseconds = 2000)
		{
			// The duration is applied as the fade-out duration of the toast; the default is 2000
			// ms.
			var config = new ToastConfig(message, toastType).WithFadeOutDuration(durationInMilliseconds);

			await ToastPopupView.Show(config);
		}

		/// <summary>
		/// Shows MsgDialogView - popup used for alerts. Returns boolean value of chosen option
		/// </summary>
		/// <param name="subtitle">String value to display as special title to a message</param>
		/// <param name="message">String value of a message</param>
		/// <param name="acceptButton">String value to display as accept button label</param>
		/// <param name="cancelButton">String value to display as cancel button label</param>
		protected async Task<bool> ShowMsgDialogAsync(MsgDialogType msgDialogType, string subtitle, string message, string acceptButton, string cancelButton)
		{
			var msgDialogParams = new MsgDialogParams
			{
				MessageType = msgDialogType,
				Title = subtitle,
				Message = message,
				OkLabel = acceptButton,
				CancelLabel = cancelButton
			};
			var param = new DialogParameters { msgDialogParams };
			// This helper does not set IsDialogOpen and adds no settle delay, and the labels are
			// passed through without localized defaults.
			return await DialogService.DisplayDialogAsync<bool>(NavigationConstants.MsgDialog, param);
		}
		#endregion DIALOGS

		#region BUSY INDICATOR
		//To prevent double busy indicators loading on REFRESH data

		private string _busyText = string.Empty;
		private bool _isBusy;
		public bool IsBusy
		{
			get => _isBusy;
			// Also raises a change for IsNotBusy, because that property is computed from this one
			// and has no setter.
			set => SetProperty(ref _isBusy, value, () => { RaisePropertyChanged(nameof(IsNotBusy)); }, nameof(IsBusy));
		}

		public string BusyText
		{
			get => _busyText;
			set => SetProperty(ref _busyText, value, nameof(BusyText));
		}

		public bool IsNotBusy => !IsBusy;

		protected void SetIsBusy(string busyText = "")
		{
			//Blocks setting the IsBusy and BusyText again for the same viewModel
			if (IsBusy && busyText == BusyText)
			{
				// Skips a call that is already busy with the same text. For example, two RunSafe
				// calls with no message both pass "" and the second changes nothing.
				return;
			}

			try
			{
				IsBusy = true;
			}
			catch (System.Exception ex)
			{
				Logger.Log(AnalyticsName.Error, "BaseViewModel.IsBusy_set - exception caught", ex, LogPriority.Medium);
			}

			// An empty text keeps the previous BusyText, so SetIsBusy("") after
			// SetIsBusy("Loading") leaves "Loading" shown.
			if (!string.IsNullOrEmpty(busyText))
			{
				try
				{
					BusyText = busyText;
				}
				catch (System.Exception ex)
				{
					Logger.Log(AnalyticsName.Error, "BaseViewModel.BusyText_set - exception caught", ex, LogPriority.Medium);
				}
			}
		}

		/// <summary>
		/// Clears the text before the flag; the text assignment is guarded so that a failure there
		/// still allows IsBusy to be reset.
		/// </summary>
		protected virtual void SetIsNotBusy()
		{
			try
			{
				BusyText = string.Empty;
			}
			catch (System.Exception ex)
			{
				Logger.Log(AnalyticsName.Error, "BaseViewModel.BusyText_set - exception caught", ex, LogPriority.Medium);
			}
			IsBusy = false;
		}

		#endregion BUSY INDICATOR

		/// <summary>
		/// Builds one line per error followed by its reasons with the bullet prefix. Each
		/// AppendLine adds a newline, so one error "A" with reason "B" gives "A", newline, "• B",
		/// newline.
		/// </summary>
		protected string GetResultErrorsString(Result result)
		{
			var messages = new StringBuilder();

			foreach (var error in result.Errors)
			{
				messages.AppendLine(error.Message);

				foreach (var reason in error.Reasons)
				{
					messages.AppendLine($"{ErrorReasonDisplayTab}{reason.Message}");
				}
			}

			return messages.ToString();
		}
		protected async Task ShowResultAsync<L>(Result<L> result, string shortSuccessTitle = null, string shortFailTitle = null, bool canShowRetryMessage = false)
		{
			// Converts the result without a value and shows it with the same options.
			await ShowResultAsync(result.ToResult(), shortSuccessTitle, shortFailTitle, canShowRetryMessage);
		}

		protected async Task ShowResultAsync(Result result, string shortSuccessTitle = null, string shortFailTitle = null, bool canShowRetryMessage = false)
		{
			// Clears any busy indicator before either dialog or toast is shown.
			if (IsBusy)
			{
				SetIsNotBusy();
			}
			if (result.IsFailed)
			{
				var messages = new StringBuilder();

				foreach (var error in result.Errors)
				{
					messages.AppendLine(error.Message);

					foreach (var reason in error.Reasons)
					{
						messages.AppendLine($"{ErrorReasonDisplayTab}{reason.Message}");
					}

					// The retry text is added after each error, so two errors produce it twice in
					// the single dialog.
					if (canShowRetryMessage)
					{
						messages.AppendLine(Localizer.GetText("Err_PleaseTryAgainLater"));
					}
				}

				//Display errors in one dialog
				await ShowErrorAsync(messages.ToString(), shortFailTitle);
			}

			// FluentResults makes IsSuccess the opposite of IsFailed, so at most one branch shows
			// something.
			if (result.IsSuccess)
			{
				var messages = new StringBuilder();

				foreach (var success in result.Successes)
				{

					// Success entries with empty messages are skipped, so a result with only empty
					// messages falls through to the toast or to nothing.
					if (string.IsNullOrEmpty(success.Message)) continue;

					messages.AppendLine(success.Message);
				}

				if (messages.ToString().Length > 0)
				{
					await ShowSuccessAsync(messages.ToString(), shortSuccessTitle);
				}
				else if (shortSuccessTitle.IsNullOrEmpty() == false)
				{
					await ShowToastAsync(shortSuccessTitle, ToastType.Success, 2000);
				}

			}
		}
		#region Permissions
		/// <summary>
		/// A helper method to check and request specific permission. It also displays custom dialog in case permission was denied to open settings page
		/// </summary>
		/// <typeparam name="T">Type of the permission to be checked</typeparam>
		/// <param name="permission">The permission instance to request and check</param>
		/// <param name="rationaleMessage">Message explaining why permission is required</param>
		/// <returns>Returns permission status: Denied, Disabled, Granted, etc.</returns>
		protected async Task<PermissionStatus> CheckAndRequestPermissionAsync<T>(T permission, string rationaleMessage)
			where T : Permissions.BasePermission
		{
			var status = await permission.CheckStatusAsync();
			if (status == PermissionStatus.Granted)
			{
				return status;
			}

			// Denied leads to one more request; only a second Denied leads to the dialog offering
			// the app settings page.
			if (status == PermissionStatus.Denied)
			{
				status = await permission.RequestAsync();
				if (status == PermissionStatus.Denied)
				{
					// The accept button opens the app's settings page; the other button only closes
					// the dialog.
					bool openSettings = await PageDialogService.DisplayAlertAsync(
						Localizer.GetText("Dlg_PermissionDenied"),
						rationaleMessage + " " + Localizer.GetText("Dlg_PermissionPrompMessage"),
						Localizer.GetText("Dlg_GoToAppSettings"),
						Localizer.GetText("Dlg_NoThanks"));
					if (openSettings)
					{
						AppInfo.ShowSettingsUI();
					}
				}

				// Returns the status from the request, not from any later visit to the settings
				// page.
				return status;
			}

			// Statuses other than Granted and Denied are requested once and returned without the
			// dialog.
			status = await permission.RequestAsync();
			return status;
		}
		#endregion
		#region Navigation
		private bool _CanNavigateToUriCommandExecute(string uriText)
		{
			return !String.IsNullOrWhiteSpace(uriText);
		}
		private DelegateCommand<string> _navigateBackCommand;
		/// <summary>
		/// Created on first access and then reused; the string parameter is ignored, and a
		/// navigation failure is shown through ShowExceptionAsync.
		/// </summary>
		public DelegateCommand<string> NavigateBackCommand => _navigateBackCommand ?? (_navigateBackCommand = new DelegateCommand<string>(async (param) => await _NavigateBackCommandExecute()));
		private async Task _NavigateBackCommandExecute()
		{
			try
			{
				await this.NavigationService.NavigateBackAsync();
			}
			catch (Exception ex)
			{
				await this.ShowExceptionAsync(ex);
			}
		}

		private DelegateCommand _navigateHomeCommand;
		public DelegateCommand NavigateHomeCommand => _navigateHomeCommand ?? (_navigateHomeCommand = new DelegateCommand(_NavigateHomeCommandExecute));

		/// <summary>
		/// Async void because DelegateCommand takes a synchronous action, so exceptions from the
		/// navigation call are not caught here.
		/// </summary>
		private async void _NavigateHomeCommandExecute()
		{
			// Ignores taps while a helper dialog is open, including the settle delay after the
			// dialog.
			if (this.IsDialogOpen) return;
			await this.NavigationService.NavigateToAsync("/MainPage/BaseNavigationPage/HomePage");
		}
		#endregion

		#region Language setup
		private CultureInfo _currentCulture;

		/// <summary>
		/// Runs only while subscribed, which is between OnAppearing and OnDisappearing. Setting
		/// CurrentCulture raises a property change so bound text can refresh.
		/// </summary>
		protected virtual void OnLanguageChanged()
		{
			this.CurrentCulture = this.Localizer.CurrentCulture;
		}

		public CultureInfo CurrentCulture
		{
			get => _currentCulture;
			// SetProperty raises the change only when the new culture differs from the stored one.
			set => this.SetProperty(ref this._currentCulture, value);
		}
		#endregion Language setup
	}
}
