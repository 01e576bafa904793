/*
 * Concrete time entry that links to an employee resource and a pause reason from configuration,
 * with a string id property beside each reference. It declares navigation up to an IsdmTimeHeader.
 * The header's child rule uses the same IsdmTimeId key name, so the two rule sets must be changed
 * together.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_38.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_38.Time.Time.Indm;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_38.Time.Time.Isdm
{
    [Employee(nameof(IsdmEmployee))]
    [Schema("Time")]
    [CreateUpdate]
    public class IsdmTime : IndmTime, IExportReference, INavigationRules
    {
        #region Properties



        /// <summary>
        /// Reference on configuration
        /// </summary>
        [DoNotRemove]
        [DoNotInsert]
        public IsdmConfigurationEmployeeResource IsdmEmployee { get; set; }

        /// <summary>
        /// Reference on configuration
        /// </summary>
        [DoNotRemove]
        [DoNotInsert]
        public IsdmConfigurationTimePauseReason IsdmPauseReason { get; set; }




        [CompareIgnore]
        [ExportIgnore]
        public string IsdmEmployeeId { get; set; }

        [CompareIgnore]
        [ExportIgnore]
        public string IsdmPauseReasonId { get; set; }
        #endregion

        #region Methods

        public ICollection<NavigationRule> GetChildItems()
        {
            // Returns null, not an empty collection, because a time entry has no child rules;
            // callers must test for null.
            return null;
        }

        public ICollection<NavigationRule> GetParent()
        {
            // A single rule whose target is IsdmTimeHeader, matched through that header's
            // IsdmTimeId property, with the flag false.
            return new[]
            {
                new NavigationRule(typeof(IsdmTimeHeader), nameof(IsdmTimeHeader.IsdmTimeId)
                    , false)
            };
        }

        #endregion
    }
}
