/*
 * Header record for the V2_37 Time schema that holds a single IsdmTime and its id, declares that
 * record as its one child and has no parent. CanExport always returns true, so the child's
 * contents never block export of this header.
 */
using System.Collections.Generic;
using WELDAVIK.DataModel.Old.V2_37.Time.Time.Indm;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;

namespace WELDAVIK.DataModel.Old.V2_37.Time.Time.Isdm
{
    [Schema(nameof(V2_37.Time))]
    [CreateUpdate]
    [Header]
    public class IsdmTimeHeader : IndmTimeHeader, IExportReferenceHeader, INavigationRules
    {
        #region Navigation links
        [ExportIgnore]
        [CompareIgnore]
        public string IsdmTimeId { get; set; }
        public IsdmTime IsdmTime { get; set; }
        #endregion

        #region Helper methods
        /// <summary>
        /// The rule names this header's own IsdmTimeId and gives the header type as
        /// navigationPropertyType. IsdmTime.GetParent names the same property from the other side,
        /// and isCollection is false in both.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return new List<NavigationRule>()
            {
                new NavigationRule(
                    navigationType: typeof(IsdmTime),
                    navigationPropertyName: nameof(IsdmTimeId),
                    navigationPropertyType: typeof(IsdmTimeHeader),
                    isCollection: false)
            };
        }

        /// <summary>
        /// Null marks this header as the root of the Time navigation pair.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            return null;
        }

        #region Import and export logic
        /// <summary>
        /// Returns whether the entity can be exported.
        /// </summary>
        public bool CanExport()
        {
            return true;
        }
        #endregion

        #endregion
    }
}
