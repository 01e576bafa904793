/*
 * Edits two working-time settings: the minimum minutes between time log records, and timezone
 * support. Each property reads straight from the settings object and writes back through the
 * SetProperty callback. The private fields serve only for change detection.
 */
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Services;
using Prism.Navigation;

namespace ALTEVO.CALLAREL.Client.ViewModels.Settings
{
    public class SettingsWorkingTimeViewModel : BaseSettingsViewModel
    {
        #region Properties

        int _minutesBetweenTimeLogRecords;
        bool _isTimezoneSupportEnabled;

        /// <summary>
        /// The constructor hands workingTimeSettings to the base, and this getter casts the base's
        /// AppSettings back to that interface.
        /// </summary>
        IWorkingTimeSettings _workingTimeSettings
        {
            get { return (IWorkingTimeSettings)AppSettings; }
        }
        #endregion


        #region Constructor

        public SettingsWorkingTimeViewModel(BaseServices baseServices, IWorkingTimeSettings workingTimeSettings)
                                            : base(baseServices, workingTimeSettings)
        {
         
        }
        #endregion

        #region Public Properties

        public int MinutesBetweenTimeLogRecords
        {
            get
            {
                return _workingTimeSettings.MinutesBetweenTimeLogRecords;
            }
            set
            {
                // Non-positive input is stored as 0. Setting -5 saves 0, and the getter, which
                // reads the settings, then returns 0 while the field keeps -5.
                SetProperty(ref _minutesBetweenTimeLogRecords, value, () => _workingTimeSettings.MinutesBetweenTimeLogRecords = value <= 0 ? 0 : value);
            }
        }

        public bool IsTimezoneSupportEnabled
        {
            get
            {
                return _workingTimeSettings.IsTimezoneSupportEnabled;
            }
            set
            {
                SetProperty(ref _isTimezoneSupportEnabled, value, () => _workingTimeSettings.IsTimezoneSupportEnabled = value);
            }
        }

        #endregion

        #region INavigationAware

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            // Runs through the setter, so when the stored value differs from the field (0 at
            // first) it is written back to the settings, clamped like any other input.
            MinutesBetweenTimeLogRecords = _workingTimeSettings.MinutesBetweenTimeLogRecords;
            // Only the backing field is primed, so opening the page stores nothing.
            _isTimezoneSupportEnabled = _workingTimeSettings.IsTimezoneSupportEnabled;
        }
        #endregion

    }

}
