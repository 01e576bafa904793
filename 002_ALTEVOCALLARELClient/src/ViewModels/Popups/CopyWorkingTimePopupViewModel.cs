/*
 * Backs a popup for picking a date range to copy working time into. Changing CopyStart recomputes
 * CopyEndMaximum from the configured MaxDaysToMakeCopies and publishes the payload-less
 * SetEndDateMinAndMax event. OK returns the start and end dates to the previous page as
 * CopyWorkingTimeParams.
 */
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Models.NavigationParameters;
using ALTEVO.CALLAREL.Client.Services;
using Prism.Commands;
using Prism.Events;
using System;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.ViewModels.Popups
{
    /// <summary>
    /// Carries no data; it is published each time CopyEndMaximum is recomputed.
    /// </summary>
    public class SetEndDateMinAndMax : PubSubEvent
    {

    }

    public class CopyWorkingTimePopupViewModel : BasePopupViewModel
    {
        #region --- Private fields ---

        DateTime _copyStart = DateTime.Today;
        DateTime _copyEnd = DateTime.Today;

        DateTime _copyEndMaximum;

        #endregion

        #region --- Serivices ---

        IWorkingTimeSettings WorkingTimeSettings { get; }

        #endregion

        #region --- Properties ---

        public DateTime CopyStart
        {
            get { return _copyStart; }
            set
            {
                SetProperty(ref _copyStart, value);
                // Runs even when the value is unchanged, so the event is published on every set;
                // CopyEnd itself is not adjusted to the new maximum.
                _SetCopyEndMaximum(value);
            }
        }

        public DateTime CopyEnd
        {
            get { return _copyEnd; }
            set
            {
                SetProperty(ref _copyEnd, value);
            }
        }

        public DateTime CopyEndMaximum
        {
            get => _copyEndMaximum;
            set
            {
                SetProperty(ref _copyEndMaximum, value);
            }
        }

        /// <summary>
        /// A plain auto-property without change notification; it is filled once in the constructor.
        /// </summary>
        public string MaxAllowedDaysToCopyInfo { get; set; }

        #endregion

        public CopyWorkingTimePopupViewModel(BaseServices baseServices, IWorkingTimeSettings workingTimeSettings) :
            base(baseServices)
        {
            WorkingTimeSettings = Ensure.NotNull(workingTimeSettings, null);

            MaxAllowedDaysToCopyInfo = Localizer.GetText("Dlg_MaxDaysToCopy", WorkingTimeSettings.MaxDaysToMakeCopies);

            // Matches the initial CopyStart of today, so the bound holds before the user picks
            // anything.
            _SetCopyEndMaximum(DateTime.Today);

        }

        #region --- Private helpers ---

        private void _SetCopyEndMaximum(DateTime start)
        {
            // The limit counts both end days: with 7 allowed days and a start of day D, the
            // maximum is D+6; a limit of 0 or less makes the maximum equal to the start.
            int days = WorkingTimeSettings.MaxDaysToMakeCopies <= 0 ? 0 : WorkingTimeSettings.MaxDaysToMakeCopies - 1;

            var copyMax = start.AddDays(days);

            CopyEndMaximum = copyMax;

            EventAggr.GetEvent<SetEndDateMinAndMax>().Publish();
        }

        #endregion

        #region --- Commands ---

        DelegateCommand _okCommand;
        public DelegateCommand OkCommand =>
            _okCommand ?? (_okCommand = new DelegateCommand(async () => await OkCommandExecute()));

        private async Task OkCommandExecute()
        {
            await NavigationService.NavigateBackAsync<CopyWorkingTimeParams>(new CopyWorkingTimeParams
            {
                CopyStartDate = CopyStart,
                CopyEndDate = CopyEnd
            });
        }

        #endregion
    }
}
