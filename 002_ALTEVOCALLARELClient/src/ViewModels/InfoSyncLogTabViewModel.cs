/*
 * Shows the latest sync result of each table and a header that totals their sync time and record
 * counts. The info service is resolved lazily on the first activation, and every activation hands
 * the fetched table infos to SyncLog.Reset. The two computed properties are then raised by hand,
 * because they have no setters and the view cannot otherwise see that they changed. Destroy sets
 * SyncLog to null.
 */
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Services;
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class InfoSyncLogTabViewModel : BaseTabViewModel
    {
        #region Private fields
        private readonly Lazy<IInfoService> _infoService;

        private ObservableCollectionExt<SyncTableInfo> _syncLog = new ObservableCollectionExt<SyncTableInfo>();
        private string _searchText;
        private string _syncLogSummary;
        #endregion

        #region Constructors
        public InfoSyncLogTabViewModel(BaseServices baseServices, Lazy<IInfoService> infoService)
            : base(baseServices)
        {
            _infoService = infoService ?? throw new ArgumentNullException(nameof(infoService));
        }
        #endregion

        #region Public properties
        public ObservableCollectionExt<SyncTableInfo> SyncLog
        {
            get => _syncLog;
            set => SetProperty(ref _syncLog, value);
        }

        public string SearchText
        {
            get => _searchText;
            set => SetProperty(ref _searchText, value);
        }

        public string SyncLogSummary
        {
            get => _syncLogSummary;
            set => SetProperty(ref _syncLogSummary, value);
        }

        public string ListHeaderInfo
        {
            get
            {
                // An empty log shows the localized placeholder instead of totals.
                if (SyncLog.Count == 0)
                    return Localizer.GetText("Lbl_NoSyncLogInfoInList");

                // Builds one TimeSpan from the summed ticks of every table's last sync duration,
                // so sub-second parts add up before rounding.
                TimeSpan totalTime = new TimeSpan(SyncLog.Sum(t => t.LastSyncDuration.Ticks));
                // Tables with no record count add zero to the total.
                int totalItems = SyncLog.Sum(t => t.RecordsCount ?? 0);
                // Minutes are the whole TotalMinutes and are not capped at 59, while seconds stay
                // within 0 to 59. For example, 1 h 30 min 5 s gives TotalMinutes 90.08, so the
                // header reads "90:05". D2 pads single digits, so 3 min 7 s reads "03:07".
                return "TOTAL Sync Time: " + string.Format("{0:D2}:{1:D2}", (int)totalTime.TotalMinutes, totalTime.Seconds) + "  |  TOTAL Items: " + totalItems.ToString();
            }
        }

        public bool IsSearchVisible
        {
            get
            {
                // The null-conditional makes this false after Destroy.
                if (SyncLog?.Count > 0) return true;
                return false;
            }
        }

        #endregion

        #region Lifecycle
        #region View & ViewModel Events
        #region OnActiveChanged
        /// <summary>
        /// OnActiveChanged Event Handler
        /// </summary>
        public override async void OnActiveChanged(object sender, EventArgs args)
        {
            base.OnActiveChanged(sender, args);

            if (IsActive)
            {
                // The fetch finishes before Reset runs, so the list changes only once the new data
                // is in hand.
                SyncLog.Reset(await _infoService.Value.GetSyncTableInfosAsync());

                RaisePropertyChanged(nameof(ListHeaderInfo));
                RaisePropertyChanged(nameof(IsSearchVisible));
            }
        }
        #endregion
        #endregion

        #region Lifecycle management methods
        /// <summary>
        /// Handler for initializing property values provided using navigation parameters.<br/>
        /// Raised after <see cref="IInitialize.Initialize(INavigationParameters)"/>.<br/>
        /// Lazy loading pattern. It is called once (prior to OnActiveChanged) after navigation has ended.
        /// </summary>
        /// <param name="parameters">The navigation parameters, return value from calling INavigationService.GetNavigationParameters()</param> 
        public override async Task InitializeAsync(INavigationParameters parameters)
        {
            await base.InitializeAsync(parameters);

            // Repeat calls still run the base initialization but do nothing more here.
            if (HasInitialized)
                return;

            HasInitialized = true;
        }
        #endregion
        #endregion

        #region Destroy
        /// <summary>
        /// Releases all public properties.
        /// </summary>
        public override void Destroy()
        {
            SyncLog = null;

            base.Destroy();
        }
        #endregion
    }
}
