/*
 * Lets the user check in, check out and pause through an injected time-tracking service, and shows
 * today's tracked times and the current state. Each action command marks the view as busy and
 * calls the service. On failure it logs and shows a localized error. In its finally block it
 * clears busy and fires LoadDataCommand, which syncs, loads pause reasons and tracks, refills
 * Tracks and copies the service's flags and state via SetState. Changes to TrackState or BusyText,
 * and a 65-second timer while the page is visible, rebuild the summary values and the state text
 * in SetStateString. Pausing relies on pause reasons that a prior load has filled in.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces.Attendance;
using ALTEVO.CALLAREL.Client.Interfaces.Exceptions;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models.Attendance;
using ALTEVO.CALLAREL.Client.Models.BaseErrors;
using ALTEVO.CALLAREL.Client.Services;
using FluentResults;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    /// <summary>
    /// Display state lives in bindable properties; the service alone decides which actions are
    /// allowed and what the current state is.
    /// </summary>
    public class TimeTrackingViewModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// Filled by each data load and read by _SelectPauseReason, both to list the names and to
        /// map the chosen name back to a reason.
        /// </summary>
        private List<PauseReason> _pauseReasons;
        /// <summary>
        /// Starts non-null; Destroy sets it to null, after which SetStateString stops early and the
        /// reload skips refilling it.
        /// </summary>
        private ObservableCollectionExt<TimeTrack> _tracks = new ObservableCollectionExt<TimeTrack>();
        private readonly ITimeTrackingService _timeTrackingService;
        private TimeTrack _lastTrack;
        private TimeTrackingState _trackState;
        private string _currentStateString;

        private bool _canCheckIn;
        private bool _canCheckOut;
        private bool _canPause;
        private TimeSpan _todayWorkTime;
        private TimeSpan _todayPauseTime;
        private DateTimeOffset? _todayStart;
        private string _todayPauseTimeDetailInfo;
        private string _timeTracksListLabel;

        private DelegateCommand _checkInCommand;
        private DelegateCommand _checkOutCommand;
        private DelegateCommand _pauseCommand;
        private DelegateCommand _loadDataCommand;
        private DelegateCommand _showTimeTracksCommand;
        /// <summary>
        /// Created on first appearance, restarted on later ones and stopped when the page
        /// disappears.
        /// </summary>
        private StoppableTimer _refreshInfoTimer;

        #endregion Fields

        #region Constructors

        public TimeTrackingViewModel(BaseServices baseServices, ITimeTrackingService timeTrackingService) : base(baseServices)
        {
            _timeTrackingService = timeTrackingService ?? throw new ArgumentNullException(nameof(timeTrackingService));
            // The view model listens to its own change events so that a new BusyText is shown at
            // once in the state string.
            PropertyChanged += TimeTrackingViewModel_PropertyChanged;
            TimeTracksListLabel = Localizer.GetText("Lbl_TimeTrackLogs");
        }

        #endregion Constructors

        #region Properties

        public ObservableCollectionExt<TimeTrack> Tracks { get => _tracks; set => SetProperty(ref _tracks, value); }
        /// <summary>
        /// CurrentPauseName and CurrentDuration are computed from LastTrack and have no backing
        /// fields, so their change notices are raised here, only when LastTrack actually changes.
        /// </summary>
        public TimeTrack LastTrack { get => _lastTrack; set => SetProperty(ref _lastTrack, value, () =>
            {
                RaisePropertyChanged(nameof(CurrentPauseName));
                RaisePropertyChanged(nameof(CurrentDuration));
            }); }
        /// <summary>
        /// A new TrackState rebuilds the state string; setting the same value again does not,
        /// because SetProperty calls the callback only on a change.
        /// </summary>
        public TimeTrackingState TrackState { get => _trackState; set => SetProperty(ref _trackState, value, SetStateString); }
        public string CurrentPauseName => LastTrack?.PauseReason?.Name;
        public string CurrentStateString { get => _currentStateString; set => SetProperty(ref _currentStateString, value); }
        /// <summary>
        /// Read live each time; the commands below observe CanCheckIn, CanCheckOut, CanPause and
        /// IsBusy but not connectivity, so their enabled state follows a network change only once
        /// one of those properties is raised.
        /// </summary>
        public bool CanTrack => ConnectivityService.IsConnected();

        public bool CanCheckIn
        {
            get => _canCheckIn;
            set
            {
                SetProperty(ref _canCheckIn, value);
            }
        }

        public bool CanCheckOut
        {
            get => _canCheckOut;
            set
            {
                SetProperty(ref _canCheckOut, value);
            }
        }

        public bool CanPause
        {
            get => _canPause;
            set
            {
                SetProperty(ref _canPause, value);
            }
        }

        public TimeSpan TodayWorkTime
        {
            get => _todayWorkTime;
            set
            {
                SetProperty(ref _todayWorkTime, value);
            }
        }

        public TimeSpan TodayPauseTime
        {
            get => _todayPauseTime;
            set
            {
                SetProperty(ref _todayPauseTime, value);
            }
        }

        public DateTimeOffset? TodayStart
        {
            get => _todayStart;
            set
            {
                SetProperty(ref _todayStart, value);
            }
        }

        /// <summary>
        /// Time elapsed since the last track, but only if that track is from today's date;
        /// otherwise zero. Example: last track at 08:15 today and now 10:45 gives 02:30.
        /// </summary>
        public TimeSpan CurrentDuration => LastTrack != null && LastTrack.TrackedDateTime.Date.Equals(DateTimeOffset.Now.Date) ? DateTimeOffset.Now - LastTrack.TrackedDateTime : TimeSpan.Zero;

        public string TodayPauseTimeDetailInfo
        {
            get => _todayPauseTimeDetailInfo;
            set
            {
                SetProperty(ref _todayPauseTimeDetailInfo, value);
            }
        }

        public string TimeTracksListLabel
        {
            get => _timeTracksListLabel;
            private set => SetProperty(ref _timeTracksListLabel, value);
        }
        #endregion Properties

        #region Commands

        /// <summary>
        /// Created lazily and cached. It can run only when not busy, allowed by the service and
        /// online, and it is re-evaluated whenever CanCheckIn or IsBusy is raised.
        /// </summary>
        public DelegateCommand CheckInCommand => _checkInCommand ?? (_checkInCommand = new DelegateCommand(
               async () => await _CheckInCommandExecute(),
               () => IsNotBusy && CanCheckIn && CanTrack).ObservesProperty(() => CanCheckIn).ObservesProperty(() => IsBusy));

        public DelegateCommand CheckOutCommand => _checkOutCommand ?? (_checkOutCommand = new DelegateCommand(
               async () => await _CheckOutCommandExecute(),
               () => IsNotBusy && CanCheckOut && CanTrack).ObservesProperty(() => CanCheckOut).ObservesProperty(() => IsBusy));

        public DelegateCommand PauseCommand => _pauseCommand ?? (_pauseCommand = new DelegateCommand(
               async () => await _PauseCommandExecute(),
               () => IsNotBusy && CanPause && CanTrack).ObservesProperty(() => CanPause).ObservesProperty(() => IsBusy));

        /// <summary>
        /// Has no can-execute check, so it runs even while busy. The other handlers call Execute
        /// without awaiting it, so a reload runs detached from its caller.
        /// </summary>
        public DelegateCommand LoadDataCommand => _loadDataCommand ?? (_loadDataCommand = new DelegateCommand(
               async () => await _LoadDataCommandExecute()));

        public DelegateCommand ShowTimeTracksCommand => _showTimeTracksCommand ?? (_showTimeTracksCommand = new DelegateCommand(
               async () => await NavigationService.NavigateToAsync("TimeTrackingListPage")));

        #endregion Commands

        #region Methods

        /// <summary>
        /// Check-in flow: it logs the activity, shows the busy text, asks the service to check in
        /// and reports any failure. The reload in finally updates the view whether the call
        /// succeeded or not.
        /// </summary>
        private async Task _CheckInCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, "TimeTrackingViewModel - Check In");
            SetIsBusy(Localizer.GetText("Bsy_CheckingIn"));
            try
            {
                await _timeTrackingService.CheckInAsync();
            }
            catch (MissingConfigurationDataException ex)
            {
                Logger.Log(AnalyticsName.DataSave, "Check in command failed.", ex);
                await ShowErrorAsync(Localizer.GetText("Msg_UserNotConfigured"));
                // The return inside the catch still passes through finally, so busy is cleared and
                // the data reloads on every path.
                return;
            }
            catch (Exception ex)
            {
                Logger.Log(AnalyticsName.DataSave, "Check in command failed.", ex);
                var result = Result.Fail(new InsertError(Localizer.GetText("Ent_TimeTracking")));
                await ShowResultAsync(result);
                return;
            }
            finally
            {
                SetIsNotBusy();
                // Busy is cleared before the reload starts, because the reload sets its own busy
                // text.
                LoadDataCommand.Execute();
            }
        }

        private async Task _CheckOutCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, "TimeTrackingViewModel - Check Out");
            SetIsBusy(Localizer.GetText("Bsy_CheckingOut"));
            try
            {
                await _timeTrackingService.CheckOutAsync();
            }
            catch (MissingConfigurationDataException ex)
            {
                Logger.Log(AnalyticsName.DataSave, "Checkout command failed.", ex);
                await ShowErrorAsync(Localizer.GetText("Msg_UserNotConfigured"));
                return;
            }
            catch (Exception ex)
            {
                Logger.Log(AnalyticsName.DataSave, "Checkout command failed.", ex);
                var result = Result.Fail(new InsertError(Localizer.GetText("Ent_TimeTracking")));
                await ShowResultAsync(result);
                return;
            }
            finally
            {
                SetIsNotBusy();
                LoadDataCommand.Execute();
            }
        }

        private async Task _PauseCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, "TimeTrackingViewModel - Pause");
            // A cancelled or unmatched selection gives null, and then nothing else happens: no
            // busy text, no service call and no reload.
            var pauseReason = await _SelectPauseReason();
            if (pauseReason != null)
            {
                SetIsBusy(Localizer.GetText("Bsy_Pausing"));
                Logger.LogActivity(AnalyticsName.Command, "TimeTrackingViewModel - Pause with selected pause reason");
                try
                {
                    await _timeTrackingService.PauseAsync(pauseReason);
                }
                catch (MissingConfigurationDataException ex)
                {
                    Logger.Log(AnalyticsName.DataSave, "Pause command failed.", ex);
                    await ShowErrorAsync(Localizer.GetText("Msg_UserNotConfigured"));
                    return;
                }
                catch (Exception ex)
                {
                    Logger.Log(AnalyticsName.DataSave, "Pause command failed.", ex);
                    var result = Result.Fail(new InsertError(Localizer.GetText("Ent_TimeTracking")));
                    await ShowResultAsync(result);
                    return;
                }
                finally
                {
                    SetIsNotBusy();
                    LoadDataCommand.Execute();
                }
            }
        }

        private async Task _LoadDataCommandExecute()
        {
            SetIsBusy(Localizer.GetText("Bsy_Synchronizing"));
            try
            {
                // The sync is awaited first, so the reads that follow happen after it.
                await _timeTrackingService.SyncData();

                _pauseReasons = await _timeTrackingService.GetPauseReasonsAsync();

                // Today's tracks, with their pause reasons resolved from the list just loaded.
                var timeTracks = (await _timeTrackingService.GetTimeTrackingsAsync(DateTimeOffset.Now, _pauseReasons));

                // When nothing is tracked today, the first record of the parameterless query is
                // shown on its own and the list label changes. If that query is empty too, the
                // label keeps its previous value.
                if (!timeTracks.Any())
                {
                    var lastRecords = await _timeTrackingService.GetTimeTrackingsAsync();
                    var lastRecord = lastRecords.FirstOrDefault();

                    await _timeTrackingService.GetTimeTrackingsAsync(DateTimeOffset.Now, _pauseReasons);
                    if (lastRecord != null)
                    {
                        timeTracks.Add(lastRecord);
                        TimeTracksListLabel = Localizer.GetText("Lbl_LastEntry");
                    }
                }
                else
                {
                    TimeTracksListLabel = Localizer.GetText("Lbl_TimeTrackLogs");
                }

                if (timeTracks == null) return;
                // Reset replaces the whole collection with the loaded tracks.
                Tracks?.Reset(timeTracks);

                // Runs after Tracks is refilled, so a TrackState change that calls SetStateString
                // reads the new tracks.
                SetState();
            }
            catch (MissingConfigurationDataException ex)
            {
                Logger.Log(AnalyticsName.DataLoad, "Load data failed.", ex);
                await ShowErrorAsync(Localizer.GetText("Msg_UserNotConfigured"));
                return;
            }
            catch (Exception ex)
            {
                Logger.Log(AnalyticsName.DataLoad, "Load timetracking data failed.", ex);
                // Only the missing-configuration case opens a dialog; other load failures are
                // shown in place of the state text.
                CurrentStateString = Localizer.GetText("Err_DataLoadFailed");
            }
            finally
            {
                SetIsNotBusy();
            }
        }

        private void _InitInfoRefresh()
        {
            if (_refreshInfoTimer == null)
            {
                // A tick every 65 seconds re-runs SetStateString, so the running duration in the
                // state text keeps advancing while the page is shown.
                _refreshInfoTimer = new StoppableTimer(TimeSpan.FromSeconds(65), SetStateString);
                _refreshInfoTimer.Start(true);
            }
            else
                _refreshInfoTimer.Start(true);
        }

        /// <summary>
        /// Offers every loaded pause reason name in an action sheet with a cancel button and no
        /// destructive button. It returns the first reason whose name equals the choice, so with
        /// duplicate names the earlier one wins.
        /// </summary>
        private async Task<PauseReason> _SelectPauseReason()
        {
            List<string> pauseReasonsNames = new List<string>();
            foreach (PauseReason pauseReason in _pauseReasons)
            {
                pauseReasonsNames.Add(pauseReason.Name);
            }
            var result = await PageDialogService.DisplayActionSheetAsync(Localizer.GetText("Dlg_PauseReasonSelection"),
                Localizer.GetText("Dlg_Cancel"),
                null,
                pauseReasonsNames.ToArray());
            return _pauseReasons.FirstOrDefault(t => t.Name == result);
        }

        private void SetState()
        {
            // Each setter raises its property, which re-queries the matching command's can-execute
            // through ObservesProperty.
            CanPause = _timeTrackingService != null && _timeTrackingService.CanPause;
            CanCheckIn = _timeTrackingService != null && _timeTrackingService.CanCheckIn;
            CanCheckOut = _timeTrackingService != null && _timeTrackingService.CanCheckOut;
            // Set last, so the state string is rebuilt after the three flags are already updated.
            TrackState = _timeTrackingService.CurrentState;
        }

        private void SetStateString()
        {
            // While busy with a text, the busy text is shown and the summary values are left as
            // they were until the next call.
            if (IsBusy && !BusyText.IsNullOrEmpty())
            {
                CurrentStateString = BusyText;
                return;
            }

            if (Tracks == null)
                return;

            // The first element in the order the service returned is used as the current state's
            // start for CurrentDuration.
            LastTrack = Tracks.FirstOrDefault();

            // The earliest check-in with today's date, or null when there is none.
            TimeTrack todayFirst = Tracks
                .Where(t => t.TimeType == WELDAVIK.DataModel.Enums.Time.IndmTimeType.CheckIn && t.TrackedDateTime.Date.Equals(DateTime.Now.Date))
                .OrderBy(t => t.TrackedDateTime)
                .FirstOrDefault();
            TodayStart = todayFirst?.TrackedDateTime;

            // Durations of today's tracks are summed by type. Example: check-ins of 3:00 and 2:30
            // give 5:30.
            TodayWorkTime = Tracks.Where(t => t.TimeType == WELDAVIK.DataModel.Enums.Time.IndmTimeType.CheckIn && t.TrackedDateTime.Date.Equals(DateTime.Now.Date)).Sum(x => x.Duration);
            TodayPauseTime = Tracks.Where(t => t.TimeType == WELDAVIK.DataModel.Enums.Time.IndmTimeType.PauseIndication && t.TrackedDateTime.Date.Equals(DateTime.Now.Date)).Sum(x => x.Duration);
            // Rebuilt from empty on each call, giving text such as "Lunch: 00:30, Break: 00:15".
            // The hh format shows only the hours component of each duration.
            TodayPauseTimeDetailInfo = string.Empty;
            foreach (TimeTrack pauseTrack in Tracks.Where(t => t.TimeType == WELDAVIK.DataModel.Enums.Time.IndmTimeType.PauseIndication && t.TrackedDateTime.Date.Equals(DateTime.Now.Date)))
            {
                if (TodayPauseTimeDetailInfo != string.Empty)
                {
                    TodayPauseTimeDetailInfo += ", ";
                }
                TodayPauseTimeDetailInfo += $"{pauseTrack.PauseReason.Name}: {pauseTrack.Duration:hh\\:mm}";
            }


            // Offline, the offline notice replaces the state text whatever the state is.
            if (ConnectivityService.IsConnected())
            {
                // Checked out shows only the localized state name; any other state appends the
                // running duration, for example "<state> - 02:30".
                if (TrackState == TimeTrackingState.CheckedOut)
                {
                    CurrentStateString = Localizer.GetText(TrackState.GetDescription());
                }
                else
                {
                    CurrentStateString = $"{Localizer.GetText(TrackState.GetDescription())} - {CurrentDuration:hh\\:mm}";
                }
            }
            else
                CurrentStateString = Localizer.GetText("Lbl_CantTrackOffline");
        }
        #endregion Methods

        #region Functions
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            // Each navigation to the page starts a fresh sync and load.
            LoadDataCommand.Execute();
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
            // Subscribed only while the page is visible; OnDisappearing removes the handler again.
            ConnectivityService.ConnectivityChanged += Connectivity_ConnectivityChanged;
            _InitInfoRefresh();
        }

        public override void OnDisappearing()
        {
            base.OnDisappearing();
            ConnectivityService.ConnectivityChanged -= Connectivity_ConnectivityChanged;
            _refreshInfoTimer?.Stop();
        }

        private void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            LoadDataCommand.Execute();
            // Because Execute is not awaited, SetState reads the service's current flags before
            // the reload ends, and the reload applies them again when it finishes.
            SetState();
        }

        public override void Destroy()
        {
            // Dropping the collection makes later state updates skip their track work. The handler
            // is removed again in case OnDisappearing did not run.
            _tracks = null;
            ConnectivityService.ConnectivityChanged -= Connectivity_ConnectivityChanged;
            base.Destroy();
        }

        private void TimeTrackingViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only BusyText triggers a refresh here, so the state text switches to the busy
            // message as soon as one is set.
            if (e.PropertyName == nameof(BusyText))
            {
                SetStateString();
            }
        }

        #endregion Functions
    }
}
