/*
 * Working-time rules: minutes between time records, flags for overlapping records, multiple active
 * records, time zones and breaks, a day limit for copies, and the quantity unit.
 */
namespace ALTEVO.CALLAREL.Client.Interfaces.Settings
{
    public interface IWorkingTimeSettings : IBaseSettings
    {
        int MinutesBetweenTimeLogRecords { get; set; }
        bool IsOverlappedTimeRecordEnabled { get; set; }
        bool IsMultipleActiveTimeRecordEnabled { get; set; }
        int MaxDaysToMakeCopies { get; set; }
        bool IsTimezoneSupportEnabled { get; set; }
        bool IsWorkBreakAllowed { get; set; }
        string WorkingTimeQuantityUnit { get; set; }

    }
}
