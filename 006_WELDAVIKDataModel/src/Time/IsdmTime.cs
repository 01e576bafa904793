/*
 * Records one time entry for an employee: a timestamp, the device it came from, a sync status and
 * an entry type, with optional employee and pause-reason references kept both as objects and as
 * ids. It extends BaseOrder and has no children. Its one parent rule points to IsdmTimeHeader
 * through that header's IsdmTimeId property.
 */
using WELDAVIK.DataModel.Base;
using WELDAVIK.DataModel.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Enums.Time;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Time
{
    [Employee("IsdmEmployee")]
    [Schema("Time")]
    [CreateUpdate]
    public class IsdmTime : BaseOrder, IExportReference, INavigationRules
    {
        /// <summary>
        /// A new entry starts as an offline check-in with an empty device string and the minimum
        /// DateTimeOffset as its time, so callers must set the real moment.
        /// </summary>
        public IsdmTime()
        {
            IndmDateTime = default;
            IndmDevice = string.Empty;
            IndmTimeSyncStatus = IndmTimeSyncStatus.Offline;
            IndmTimeType = IndmTimeType.CheckIn;
        }

        public System.DateTimeOffset IndmDateTime { get; set; }

        public string IndmDevice { get; set; }

        /// <summary>
        /// StringEnumConverter writes the sync status and the entry type to JSON as member names
        /// rather than numbers.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmTimeSyncStatus IndmTimeSyncStatus { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmTimeType IndmTimeType { get; set; }

        [DoNotRemove, DoNotInsert]
        public IsdmConfigurationEmployeeResource IsdmEmployee { get; set; }

        [DoNotRemove, DoNotInsert]
        public IsdmConfigurationTimePauseReason IsdmPauseReason { get; set; }
        
        [CompareIgnore, ExportIgnore]
        public string IsdmEmployeeId { get; set; }

        [CompareIgnore, ExportIgnore]
        public string IsdmPauseReasonId { get; set; }

        public System.Collections.Generic.ICollection<NavigationRule> GetChildItems()
        {
            return null;
        }

        public System.Collections.Generic.ICollection<NavigationRule> GetParent()
        {
            return new[]
            {
                new NavigationRule(typeof(IsdmTimeHeader), nameof(IsdmTimeHeader.IsdmTimeId), false)
            };
        }
    }
}
