/*
 * Time record in the V2_37 Time schema that adds an employee resource and a pause reason to
 * IndmTime, each held both as an object and as a string id. Its navigation rules declare no
 * children and one non-collection parent, IsdmTimeHeader, linked through that header's IsdmTimeId
 * property.
 */
using System.Collections.Generic;
using WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_37.Time.Time.Indm;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;

namespace WELDAVIK.DataModel.Old.V2_37.Time.Time.Isdm
{
    [Employee("IsdmEmployee")]
    [Schema(nameof(V2_37.Time))]
    [CreateUpdate]
    public class IsdmTime : IndmTime, IExportReference, INavigationRules
    {
        #region Navigation links
        [DoNotRemove]
        [DoNotInsert]
        public IsdmConfigurationEmployeeResource IsdmEmployee { get; set; }

        /// <summary>
        /// The id string and the object above describe the same link, and the two carry different
        /// markers.
        /// </summary>
        [ExportIgnore]
        [CompareIgnore]
        public string IsdmEmployeeId { get; set; }

        [DoNotRemove]
        [DoNotInsert]
        public IsdmConfigurationTimePauseReason IsdmPauseReason { get; set; }

        [ExportIgnore]
        [CompareIgnore]
        public string IsdmPauseReasonId { get; set; }
        #endregion

        #region Helper methods
        /// <summary>
        /// Returns null rather than an empty collection, so any caller that iterates the result
        /// needs a null check.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return null;
        }

        /// <summary>
        /// A new one-element array is built on each call, and nameof ties the rule to
        /// IsdmTimeHeader.IsdmTimeId so that a rename there updates this rule at compile time.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            return new[]
            {
                new NavigationRule(
                    navigationType: typeof(IsdmTimeHeader),
                    navigationPropertyName: nameof(IsdmTimeHeader.IsdmTimeId),
                    isCollection: false)
            };
        }
        #endregion

    }
}
