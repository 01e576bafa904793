/*
 * Wraps a TimeZoneInfo and builds a display label of the form "(UTC +hh:mm) name", adding " (DST)"
 * when daylight saving applies at the current moment.
 */
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using Xamarin.Forms;

using System;
using System.Linq;

namespace ALTEVO.CALLAREL.Client.Models.MyTasks
{
    public class TimeZoneInfoExt : ITimeZoneInfoExt
    {
        public TimeZoneInfoExt(TimeZoneInfo zoneInfo) 
        {
            ZoneInfo = zoneInfo;
        }

        public TimeZoneInfo ZoneInfo { get; set; }

        public string DisplayName {
            get
            {
                // A missing zone gives an empty label rather than throwing.
                if (ZoneInfo == null)
                {
                    return string.Empty;
                }

                var displayName = ZoneInfo.DisplayName;

                if (Device.RuntimePlatform == Device.UWP)
                {
                    // Remove GMT+01:00 from DisplayName for the UWP platform, since Xamarin sets it automatically
                    string[] displayNameArray = ZoneInfo.DisplayName.Split(new string[] { ") " }, StringSplitOptions.None);
                    // Splitting "(UTC+01:00) Some Zone" on ") " keeps "Some Zone"; a name without
                    // ") " is used whole.
                    displayName = displayNameArray.Length > 1 ? displayNameArray[1] : displayNameArray[0];
                }

				// Offset and DST state are taken for the current moment, so the label can change
				// when the clocks change.
				TimeSpan utcOffset = ZoneInfo.GetUtcOffset(DateTimeOffset.Now);
				bool isDST = ZoneInfo.IsDaylightSavingTime(DateTimeOffset.Now);

				var utcSign = utcOffset >= TimeSpan.Zero ? "+" : "-";

				// TimeSpan's hh\:mm format has no sign, so it is added separately: a −05:00 offset
				// during DST yields "(UTC -05:00) name (DST)".
				return $"(UTC {utcSign}{utcOffset:hh\\:mm}) {displayName}{(isDST ? " (DST)" : "")}";
			}
        }
    }
}
