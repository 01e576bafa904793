/*
 * Header record that points at one vacation request through IsdmVacationRequestId and the
 * IsdmVacationRequest reference. It is the top of its navigation chain, with one child rule down
 * to IsdmVacationRequest and a null parent.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_35.VacationRequest.VacationRequest.Indm;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_35.VacationRequest.VacationRequest.Isdm
{
    [Schema("VacationRequest")]
    [CreateUpdate]
    [Header]
    public class IsdmVacationRequestHeader : IndmVacationRequestHeader, IExportReferenceHeader
    {
        [CompareIgnore]
        [ExportIgnore]
        public string IsdmVacationRequestId { get; set; }

        public IsdmVacationRequest IsdmVacationRequest { get; set; }

        public ICollection<NavigationRule> GetChildItems()
        {
            return new List<NavigationRule>()
            {
                new NavigationRule(typeof(IsdmVacationRequest),
                nameof(IsdmVacationRequestId), typeof(IsdmVacationRequestHeader))
            };
        }

        public ICollection<NavigationRule> GetParent()
        {
            return null;
        }

        /// <summary>
        /// Unlike the service-request header, export here never depends on the request's state, so
        /// this always returns true.
        /// </summary>
        public bool CanExport()
        {
            return true;
        }
    }
}
