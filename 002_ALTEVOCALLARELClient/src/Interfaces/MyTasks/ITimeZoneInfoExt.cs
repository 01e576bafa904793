/*
 * Wraps a settable TimeZoneInfo with a read-only display name.
 */
using System;

namespace ALTEVO.CALLAREL.Client.Interfaces.MyTasks
{
    public interface ITimeZoneInfoExt
    {
        TimeZoneInfo ZoneInfo { get; set; }
        string DisplayName { get; }
    }
}
