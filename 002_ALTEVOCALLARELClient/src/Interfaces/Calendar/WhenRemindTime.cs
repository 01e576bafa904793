/*
 * Lists the reminder choices for calendar events, from no reminder up to one week before, each
 * with a Description key.
 */
namespace ALTEVO.CALLAREL.Client.Interfaces.Calendar
{
    public enum WhenRemindTime
    {
        /// <summary>
        /// NoRemind is 0, the enum default, so a WhenRemindTime that is never set equals NoRemind.
        /// </summary>
        [System.ComponentModel.Description("WhenRemindTime_NoRemind")]
        NoRemind = 0,
        /// <summary>
        /// The values are explicit, so reordering the members keeps each number. Going by the
        /// names, values 1 to 10 grow with lead time, from the time of the event to one week
        /// before.
        /// </summary>
        [System.ComponentModel.Description("WhenRemindTime_AtTimeOfEvent")]
        AtTimeOfEvent = 1,
        [System.ComponentModel.Description("WhenRemindTime_FiveMinutesBefore")]
        FiveMinutesBefore = 2,
        [System.ComponentModel.Description("WhenRemindTime_TenMinutesBefore")]
        TenMinutesBefore = 3,
        [System.ComponentModel.Description("WhenRemindTime_FifteenMinutesBefore")]
        FifteenMinutesBefore = 4,
        [System.ComponentModel.Description("WhenRemindTime_ThirtyMinutesBefore")]
        ThirtyMinutesBefore = 5,
        [System.ComponentModel.Description("WhenRemindTime_OneHourBefore")]
        OneHourBefore = 6,
        [System.ComponentModel.Description("WhenRemindTime_TwoHoursBefore")]
        TwoHoursBefore = 7,
        [System.ComponentModel.Description("WhenRemindTime_OneDayBefore")]
        OneDayBefore = 8,
        [System.ComponentModel.Description("WhenRemindTime_TwoDaysBefore")]
        TwoDaysBefore = 9,
        [System.ComponentModel.Description("WhenRemindTime_OneWeekBefore")]
        OneWeekBefore = 10
    }
}
