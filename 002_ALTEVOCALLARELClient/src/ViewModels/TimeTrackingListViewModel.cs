/*
 * Shows time tracking entries, loaded together with the pause reasons so that entries can carry
 * their reason. Search matches text against the formatted date and time, the duration or the pause
 * reason name. Entries are grouped by calendar day: today's group is labelled with a localized
 * "Today" and other days use a short date. After each load, every group except the first is
 * collapsed. Grouping is configured in the constructor, so it is already in place before any items
 * arrive.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces.Attendance;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models.Attendance;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.ViewModels.Base;
using Prism.Commands;
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Syncfusion.DataSource.Extensions;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    /// <summary>
    /// ViewModel for time tracking list page.
    /// </summary>
    public class TimeTrackingListViewModel : BaseListViewModel <TimeTrack>
    {
		#region Services

		/// <summary>
		/// Time tracking service object.
		/// </summary>
		private ITimeTrackingService TimeTrackingService { get; }
        #endregion Services

        #region Ctors

        /// <summary>
        /// Inicializes a new instance of the <see cref="TimeTrackingListViewModel"/> class.
        /// </summary>
        /// <param name="baseServices">Base services.</param>
        /// <param name="sortSettings">Sort settings.</param>
        /// <param name="timeTrackingService">Time tracking service.</param>
        public TimeTrackingListViewModel(BaseServices baseServices, Interfaces.Settings.ISortSettings sortSettings,
            ITimeTrackingService timeTrackingService)
            : base(baseServices, sortSettings)
        {
            // The checked service is the one stored for loading.
            Ensure.NotNull(timeTrackingService);
            TimeTrackingService = timeTrackingService;

            // Date and duration are matched as exact, case-sensitive substrings, and only the
            // pause reason name is lowercased. For example, "08:3" matches a duration of 8 h 30
            // min formatted as "08:30". Because hh is the hours component, 26 hours shows as
            // "02:00".
            this.SearchPredicate = (v) =>
            {
                if (!string.IsNullOrEmpty(SearchText))
                {
                    if (!v.TrackedDateTime.ToString(DateTimeStringFormats.GeneralDateShortTime, CurrentCulture).Contains(SearchText) &&
                        !v.Duration.ToString(@"hh\:mm").Contains(SearchText) &&
                        (v.PauseReason == null || !v.PauseReason.Name.ToLowerSafe().Contains(SearchText.ToLower())))
                    { return false; }
                }
                return true;
            };
            // Grouping has to be configured before the first load so that _SetGroupCollapse finds
            // groups.
            _InitGroupingParameters();
        }

        #endregion Ctors

        #region Properties

        /// <summary>
        /// Gets or sets time tracking items collection.
        /// </summary>
        private ObservableCollectionExt<TimeTrack> _items = new ObservableCollectionExt<TimeTrack>();

        /// <summary>
        /// Gets or sets time tracking items collection.
        /// </summary>
        public override ObservableCollectionExt<TimeTrack> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }
        #endregion Properties

        #region Overrides

        /// <summary>
        /// Executes when navigation is done.
        /// </summary>
        /// <param name="parameters">Navigation parameters.</param>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            // Every navigation to the page reloads the entries.
            LoadItemsCommand.Execute();
        }

        /// <summary>
        /// Loads data from services to UI.
        /// </summary>
		public override async Task LoadItemsCommandExecuteAsync()
		{
			Logger.LogActivity(AnalyticsName.Command, $"{this.GetType().Name} - Load data");

			await RunSafe(_LoadData());
		}
        private async Task _LoadData()
        {
            // Pause reasons are fetched first because the tracking query takes them as input.
            var pauseReason = await TimeTrackingService.GetPauseReasonsAsync();
            var result = await TimeTrackingService.GetTimeTrackingsAsync(pauseReason);

            // An empty or null result leaves the previous items and groups unchanged.
            if (!result.IsNullOrEmpty())
            {
                Items.Reset(result);
                // Collapsing happens after Reset, because the groups are built from the new items.
                _SetGroupCollapse();
            }
        }

        private void _SetGroupCollapse()
        {
            if (ItemsDs.Groups.Any())
            {
                for (var i = 0; i < ItemsDs.Groups.Count; i++)
                {
                    GroupResult group = ItemsDs.Groups[i];
                    // Only index 0 stays expanded, meaning the first group in ItemsDs order; every
                    // later group is collapsed.
                    if (i > 0)
                        group.Collapse();
                }
            }
        }

        private void _InitGroupingParameters()
        {
            GroupingParameters = new List<Syncfusion.DataSource.GroupDescriptor>()
            {
                new Syncfusion.DataSource.GroupDescriptor()
                {
                    // Grouping is by TrackedDateTime, but the key comes from the selector below
                    // rather than from the raw value.
                    PropertyName = nameof (TimeTrack.TrackedDateTime),

                    KeySelector = (object obj) =>
                      {
                          // The selector assumes every grouped object is a TimeTrack.
                          var tt = obj as TimeTrack;
                          // An entry whose date equals today's date from DateTimeOffset.Now gets
                          // the localized "Today" key. Other entries get a short date string, so
                          // all entries from the same day share one group.
                          if (tt.TrackedDateTime.Date.Equals(DateTimeOffset.Now.Date))
                          {
                              return Localizer.GetText("Lbl_Today");
                          }
                          return tt.TrackedDateTime.ToString(DateTimeStringFormats.ShortDate, Localizer.CurrentCulture);
                      }
                },
            };
        }

        #endregion Overrides
    }
}
