/*
 * Concrete time entry tied to an employee resource and a pause reason, each held as an object and
 * as a string Id. It has no children. Its parent rule points at IsdmTimeHeader through the
 * header's IsdmTimeId, the counterpart of the child rule that IsdmTimeHeader declares.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_39.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_39.Time.Time.Indm;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_39.Time.Time.Isdm
{
    [Employee("IsdmEmployee")]
    [Schema("Time")]
    [CreateUpdate]
    public class IsdmTime : IndmTime, IExportReference, INavigationRules
    {
        [DoNotRemove, DoNotInsert]
        public IsdmConfigurationEmployeeResource IsdmEmployee { get; set; }

        [DoNotRemove, DoNotInsert]
        public IsdmConfigurationTimePauseReason IsdmPauseReason { get; set; }

        #region Navigation Rules

        [CompareIgnore]
        [ExportIgnore]
        public string IsdmEmployeeId { get; set; }

        [CompareIgnore]
        [ExportIgnore]
        public string IsdmPauseReasonId { get; set; }

        public ICollection<NavigationRule> GetChildItems()
        {
            // Returns null, not an empty collection, because a time entry has no children.
            return null;
        }

        public ICollection<NavigationRule> GetParent()
        {
            // Builds a new array on each call; the key name comes from the header's property, not
            // from a property on this class.
            return new[]
            {
                new NavigationRule(typeof(IsdmTimeHeader), nameof(IsdmTimeHeader.IsdmTimeId), false),
            };
        }

        #endregion Navigation Rules
    }
}
