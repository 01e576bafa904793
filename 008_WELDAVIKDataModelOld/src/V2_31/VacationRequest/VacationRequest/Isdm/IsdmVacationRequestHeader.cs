/*
 * Concrete header that owns one IsdmVacationRequest, linked both as an object and by
 * IsdmVacationRequestId. It is the top of the navigation chain: GetChildItems names the request by
 * that same key, and GetParent returns null. CanExport always returns true, so every header of
 * this type counts as exportable.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_31.VacationRequest.VacationRequest.Indm;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_31.VacationRequest.VacationRequest.Isdm
{
    [Schema("VacationRequest")]
    [CreateUpdate]
    [Header]
    public class IsdmVacationRequestHeader : IndmVacationRequestHeader, IExportReferenceHeader
    {
        #region Navigation Properties
        public IsdmVacationRequest IsdmVacationRequest { get; set; }
        #endregion

        #region Relationships
        [CompareIgnore]
        [ExportIgnore]
        public string IsdmVacationRequestId { get; set; }
        #endregion

        #region INavigationRules Impl.
        public ICollection<NavigationRule> GetChildItems()
        {
            // A new list is built on each call, so changing one result does not affect later
            // calls.
            return new List<NavigationRule>
            {
                new NavigationRule(typeof(IsdmVacationRequest), "IsdmVacationRequestId", typeof(IsdmVacationRequestHeader), false)
            };
        }

        public ICollection<NavigationRule> GetParent()
        {
            return null;
        }
        #endregion

        #region IExportReferenceHeader Impl.
        public bool CanExport()
        {
            return (true);
        }
        #endregion
    }
}
