/*
 * Loads, searches and edits vacations, and mirrors sent or canceled requests into the device
 * calendar. Loading synchronizes the service, fetches the vacations and resets Items sorted by
 * start date. Delete, send and cancel act on the passed vacation, or on the first selected item
 * when none is passed. Cancelling is a round trip: the command stores the vacation in
 * _vacationToCancel and opens an editor popup. OnNavigatedTo then reads the popup result, sets the
 * reason, sends the cancel request and clears the field. After a successful send or cancel,
 * _HandleCalendarEvents adds or deletes the calendar event as CalendarCfg dictates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces.Attendance;
using ALTEVO.CALLAREL.Client.Interfaces.Calendar;
using ALTEVO.CALLAREL.Client.Interfaces.Filters;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models.Dialogs;
using ALTEVO.CALLAREL.Client.Navigation;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.ViewModels.Base;
using ALTEVO.CALLAREL.Plugin.CrossCalendar.Abstractions;
using FluentResults;
using Prism.Commands;
using Prism.Navigation;
using Syncfusion.ListView.XForms;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
	public class VacationListViewModel : BaseListViewModel<IVacation>
	{
		/// <summary>
		/// Holds the vacation chosen for cancellation across the editor-popup navigation.
		/// OnNavigatedTo reads it when the popup returns and then resets it to null.
		/// </summary>
		private IVacation _vacationToCancel;

		private DelegateCommand _addVactionCommand;
		private DelegateCommand<IVacation> _deleteVactionCommand;
		private DelegateCommand<IVacation> _editVacationCommand;
		private DelegateCommand<IVacation> _sendToApproveCommand;
		private DelegateCommand<IVacation> _cancelVacationCommand;
		private DelegateCommand _filterVacationsCommand;

		private IVacationService VacationService { get; }
		private ICalendarService CalendarService { get; }
		private IVacationFilterService FilterService { get; }

		public VacationListViewModel(BaseServices baseServices,
			IVacationService vacationService, ICalendarService calendarService, IVacationFilterService filterService, ISortSettings sortSettings) : base(baseServices, sortSettings)
		{
			Ensure.NotNull(vacationService);
			Ensure.NotNull(calendarService);
			Ensure.NotNull(filterService);

			VacationService = vacationService;
			CalendarService = calendarService;
			FilterService = filterService;

			SortGroupId = PredefinedSortGroup.SortGroupVacationsId;


			// Text fields match case-insensitively because both sides are lowered, so "trip"
			// matches a reason of "Summer Trip". Start and end dates are formatted as short dates
			// in the current culture and matched against the raw search text. An empty search text
			// matches every vacation.
			SearchPredicate = v =>
				string.IsNullOrEmpty(SearchText)
				|| v.Reason.ToLowerSafe().Contains(SearchText.ToLower())
				|| v.Address.ToLowerSafe().Contains(SearchText.ToLower())
				|| v.Start.ToString(DateTimeStringFormats.ShortDate, CurrentCulture).Contains(SearchText)
				|| v.End.ToString(DateTimeStringFormats.ShortDate, CurrentCulture).Contains(SearchText)
				|| (v.VacationType != null && v.VacationType.Name.ToLowerSafe().Contains(SearchText.ToLower()));
		}

		private ObservableCollectionExt<IVacation> _items = new ObservableCollectionExt<IVacation>();
		public override ObservableCollectionExt<IVacation> Items
		{
			get { return _items; }
			set { SetProperty(ref _items, value); }
		}

		public CalendarConfig CalendarCfg { get; set; }

		/// <summary>
		/// Each command is built on first read and cached in its backing field.
		/// </summary>
		public DelegateCommand AddVacationCommamd => _addVactionCommand ?? (_addVactionCommand = new DelegateCommand(async () => await _AddVacationCommandExecute()));
		public DelegateCommand<IVacation> DeleteVacationCommamd => _deleteVactionCommand ?? (_deleteVactionCommand = new DelegateCommand<IVacation>(async (v) => await _DeleteVacationCommamdExecute(v)));
		public DelegateCommand<IVacation> EditVacationCommamd => _editVacationCommand ?? (_editVacationCommand = new DelegateCommand<IVacation>(async (v) => await _EditVacationCommandExecute(v)));
		public DelegateCommand<IVacation> SendToApproveCommand => _sendToApproveCommand ?? (_sendToApproveCommand = new DelegateCommand<IVacation>(async (v) => await _SendToApproveCommandExecute(v)));
		public DelegateCommand<IVacation> CancelVacationCommand => _cancelVacationCommand ?? (_cancelVacationCommand = new DelegateCommand<IVacation>(async (v) => await _CancelVacationCommandExecute(v)));

		public DelegateCommand FilterVacationsCommand => _filterVacationsCommand ?? (_filterVacationsCommand = new DelegateCommand(async () => await NavigationService.NavigateToAsync(NavigationConstants.VacationFilterPage)));

		private async Task _AddVacationCommandExecute()
		{
			Logger.LogActivity(AnalyticsName.Command, "VacationListViewModel - Add");
			await NavigationService.NavigateToAsync("VacationEditPage");
		}

		private async Task _DeleteVacationCommamdExecute(IVacation vacation)
		{
			// The footer buttons pass no parameter: they act on the selected vacation.
			vacation ??= Items.FirstOrDefault(t => t.IsSelected);
			if (vacation == null)
				return;

			// The user must confirm the deletion. Declining leaves the list untouched.
			if (!await ShowDialogAsync(Localizer.GetText("Dlg_Warning"), Localizer.GetText("Dlg_VacationDeleteQuestion"), Localizer.GetText("Dlg_Delete"), Localizer.GetText("Dlg_No")))
				return;

			Logger.LogActivity(AnalyticsName.Command, "VacationListViewModel - Delete");
			SetIsBusy(Localizer.GetText("Bsy_Deleting"));
			Result result = await VacationService.DeleteVacationAsync(vacation);
			SetIsNotBusy();

			if (result.IsFailed)
			{
				await ShowResultAsync(result);
			}
			else
			{
				// On success the item is removed locally instead of reloading the list.
				Items.Remove(vacation);
			}
		}

		private async Task _EditVacationCommandExecute(IVacation vacation)
		{
			// As in the sibling lists, a tap opens the vacation only in multiple-selection mode; with
			// the selection bar closed it only selects it.
			if (SelectMode != SelectionMode.Multiple || vacation == null)
				return;

			Logger.LogActivity(AnalyticsName.Command, "VacationListViewModel - Edit");
			await NavigationService.NavigateToAsync("VacationEditPage", vacation);
		}

		private async Task _SendToApproveCommandExecute(IVacation vacation)
		{
			vacation ??= Items.FirstOrDefault(t => t.IsSelected);
			if (vacation == null)
				return;

			Logger.LogActivity(AnalyticsName.Command, "VacationListViewModel - Send");
			SetIsBusy(Localizer.GetText("Bsy_Sending"));
			Result result = await VacationService.SendVacationRequestAsync(vacation);
			SetIsNotBusy();

			if (result.IsFailed)
			{
				await ShowResultAsync(result, Localizer.GetText("Err_VacationSendToApproveFailed"));
			}
			else
			{
				// Calendar handling runs only on success and before the resynchronization. A
				// failed send shows the error and stops.
				await _HandleCalendarEvents(vacation);
				await VacationService.Synchronize(true);
			}
		}

		/// <summary>
		/// Only stores the vacation and opens the reason popup. The cancel request itself is sent
		/// later from OnNavigatedTo, once the popup returns with accepted text, which is why the
		/// vacation is kept in a field.
		/// </summary>
		private async Task _CancelVacationCommandExecute(IVacation vacation)
		{
			//set current vacation
			_vacationToCancel = vacation ?? Items.FirstOrDefault(t => t.IsSelected);
			if (_vacationToCancel == null)
				return;

			//popup params
			EditorPopupParams p = new EditorPopupParams()
			{
				Title = Localizer.GetText("Dlg_VacationCancelTitle"),
				CancelButtonLabel = Localizer.GetText("Dlg_No"),
				OkButtonLabel = Localizer.GetText("Dlg_Yes"),
				EditorHelperText = Localizer.GetText("Dlg_VacationCancelReasonHelp"),
				EditorLabel = Localizer.GetText("Lbl_VacationReason"),
			};

			//need to have the latest version
			await VacationService.Synchronize(true);
			//show popup
			await NavigationService.NavigateToAsync<EditorPopupParams>(NavigationConstants.EditorPopup, p);
		}
		// called asynchronously, only the real cancel logic
		private async Task _CancelVacation(IVacation vacation)
		{
			Logger.LogActivity(AnalyticsName.Command, "VacationListViewModel - Cancel request");

			//set busy when the evaluation was not canceled
			if (vacation == null)
				return;

			SetIsBusy(Localizer.GetText("Bsy_VacationCanceling"));
			Result result = await VacationService.SendVacationCancelRequestAsync(vacation);
			SetIsNotBusy();

			if (result.IsFailed)
			{
				await ShowResultAsync(result, Localizer.GetText("Err_VacationSendToCancelFailed"));
			}
			else
			{
				await _HandleCalendarEvents(vacation);
			}
		}

		private async Task _HandleCalendarEvents(IVacation vacation)
		{
			if (!CalendarService.IsCalendarEnabled)
				return;

			// Only two states trigger calendar work: Sent adds an event and Canceled removes one.
			// Any other state leaves the calendar alone.
			if (vacation.State == WELDAVIK.DataModel.Enums.VacationRequest.IndmVacationRequestState.Sent)
			{
				// With automatic handling the event is added without asking. Otherwise the user is
				// asked only if AskIfAddManually is set, and with neither flag nothing happens.
				if (CalendarCfg.AutoHandleEvents)
				{
					await _AddCalendarEvent(vacation);
				}
				else if (CalendarCfg.AskIfAddManually)
				{
					if (await ShowDialogAsync(Localizer.GetText("Lbl_CalendarEvent"), Localizer.GetText("Dlg_VacationCreateCalendarEventQuestion"), Localizer.GetText("Btn_AddEvent"), Localizer.GetText("Dlg_No")))
					{
						//check if we have already a default calendar
						if (CalendarCfg.DefaultCalendarId.IsNullOrEmpty())
						{
							// Without a default calendar, the event page is opened with the
							// vacation instead of adding the event directly.
							await NavigationService.NavigateToAsync(NavigationConstants.CalendarEventPage, NavigationParameterKey.CalendarEventEntity, vacation);
						}
						else
						{
							await _AddCalendarEvent(vacation);
						}
					}
				}
			}

			if (vacation.State == WELDAVIK.DataModel.Enums.VacationRequest.IndmVacationRequestState.Canceled)
			{
				var getEventResult = await CalendarService.GetEventInfoAsync(vacation);
				// When the event lookup fails, nothing is deleted and no question is asked.
				if (getEventResult.IsSuccess)
				{
					// With automatic handling off, deletion always asks the user, whatever
					// AskIfAddManually says.
					if (CalendarCfg.AutoHandleEvents)
					{
						await _DeleteCalendarEvent(getEventResult.Value);
					}
					else if (await ShowDialogAsync(Localizer.GetText("Lbl_CalendarEvent"), Localizer.GetText("Dlg_VacationDeleteCalendarEventQuestion"), Localizer.GetText("Dlg_Delete"), Localizer.GetText("Dlg_No")))
					{
						await _DeleteCalendarEvent(getEventResult.Value);
					}
				}
			}
		}

		private async Task _AddCalendarEvent(IVacation vacation)
		{
			Result<CalendarEvent> calEventResult = await CalendarService.AddEventAsync(vacation);
			// The event is opened only when adding succeeded and OpenEventWhenCreated is set. The
			// result goes to ShowResultAsync in either case.
			if (calEventResult.IsSuccess && CalendarCfg.OpenEventWhenCreated)
			{
				await CalendarService.OpenEventAsync(calEventResult.Value);
			}
			await ShowResultAsync(calEventResult, Localizer.GetText("Suc_CalendarEventAdded"));
		}

		private async Task _DeleteCalendarEvent(CalendarEventInfo calendarEventInfo)
		{
			Result deleteResult = await CalendarService.DeleteEventAsync(calendarEventInfo);
			await ShowResultAsync(deleteResult, Localizer.GetText("Suc_CalendarEventDeleted"));
		}

		public override async void OnNavigatedTo(INavigationParameters parameters)
		{
			EditorPopupResult result = NavigationService.GetParameterValue<EditorPopupResult>(parameters);
			// If the popup was declined (TextAccepted false), the cancellation is skipped, but the
			// pending vacation is still cleared at the end.
			if (result != null && result.TextAccepted && _vacationToCancel != null)
			{
				//on timeout text remains empty
				if (!result.Text.IsNullOrEmpty())
				{
					// An empty text keeps the vacation's existing reason.
					_vacationToCancel.Reason = result.Text;
				}
				await _CancelVacation(_vacationToCancel);
			}

			// The list is reloaded on every arrival, whether or not a cancellation ran.
			LoadItemsCommand.Execute();

			LoadCurrentFilter(await FilterService.GetActiveFilterAsync());
			// The calendar config is replaced only on success, so a failed read keeps the previous
			// CalendarCfg.
			var res = CalendarService.GetCalendarConfig<IVacation>();
			if(res.IsSuccess)
				CalendarCfg = res.Value;
			// Clearing the field here means a later navigation back cannot cancel the same
			// vacation again.
			_vacationToCancel = null;
		}

		public override async Task LoadItemsCommandExecuteAsync()
		{
			// RunSafe receives the already-started load task together with the busy and error
			// texts.
			await RunSafe(_LoadData(), Localizer.GetText("Bsy_Loading"), Localizer.GetText("Err_DataLoadFailed"));

		}

		private async Task _LoadData()
		{
			await VacationService.Synchronize(false);

			List<IVacation> items = await VacationService.GetVacationsAsync();
			// A null list leaves the current items unchanged. Otherwise they are replaced in one
			// Reset, ordered by start date ascending.
			if (items != null)
			{
				Items.Reset(items.OrderBy(t => t.Start).ToList());
			}
		}

	}
}
