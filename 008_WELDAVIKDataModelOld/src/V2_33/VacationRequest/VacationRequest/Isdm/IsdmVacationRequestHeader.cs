/*
 * Concrete vacation-request header that holds one IsdmVacationRequest and mirrors that request's
 * navigation rules. The request is its only child, GetParent returns null, and CanExport always
 * returns true.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_33.VacationRequest.VacationRequest.Indm;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_33.VacationRequest.VacationRequest.Isdm
{
    [Schema("VacationRequest")]
    [CreateUpdate]
    [Header]
    public class IsdmVacationRequestHeader : IndmVacationRequestHeader, IExportReferenceHeader, IExportReference, INavigationRules
    {
        #region Foreign Keys
        [CompareIgnore]
        [ExportIgnore]
        public string IsdmVacationRequestId { get; set; }
        #endregion

        #region Relations
        public IsdmVacationRequest IsdmVacationRequest { get; set; }
        #endregion

        public ICollection<NavigationRule> GetChildItems()
        {
            return new List<NavigationRule> {
                new NavigationRule(typeof(IsdmVacationRequest), nameof(IsdmVacationRequestId), typeof(IsdmVacationRequestHeader), false)
            };
        }

        public ICollection<NavigationRule> GetParent()
        {
            return null;
        }
        public bool CanExport()
        {
            return true;
        }
    }
}
