/*
 * Header for a single IsdmTime entry, holding the entry and its Id. It lists the entry as its only
 * child and returns null for its parent.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_39.Time.Time.Indm;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_39.Time.Time.Isdm
{
    [Schema("Time")]
    [CreateUpdate]
    [Header]
    public class IsdmTimeHeader : IndmTimeHeader, IExportReferenceHeader, IExportReference, INavigationRules
    {
        #region Navigation Rules

        [CompareIgnore]
        [ExportIgnore]
        public string IsdmTimeId { get; set; }

        public IsdmTime IsdmTime { get; set; }

        public ICollection<NavigationRule> GetChildItems()
        {
            return new List<NavigationRule>
            {
                new NavigationRule(typeof(IsdmTime), nameof(IsdmTimeId), typeof(IsdmTimeHeader), false)
            };
        }

        public ICollection<NavigationRule> GetParent()
        {
            return null;
        }

        /// <summary>
        /// Unlike the service request and vacation request headers, this returns true whatever the
        /// state of IsdmTime, including when it is null.
        /// </summary>
        public bool CanExport()
        {
            return true;
        }

        #endregion Navigation Rules
    }
}
