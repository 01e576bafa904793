/*
 * Wraps a vacation request as a header that holds the request and its IsdmVacationRequestId key.
 * It reports the request as its only child and has no parent.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.VacationRequest.VacationRequest.Indm;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.VacationRequest.VacationRequest.Isdm
{
    [Schema("VacationRequest")]
    [CreateUpdate]
    [Header]
    public class IsdmVacationRequestHeader : IndmVacationRequestHeader, IExportReferenceHeader
    {
        [CompareIgnore, ExportIgnore]
        public string IsdmVacationRequestId { get; set; }
        public IsdmVacationRequest IsdmVacationRequest { get; set; }

        public ICollection<NavigationRule> GetChildItems()
        {
            return new List<NavigationRule> { new NavigationRule(typeof(IsdmVacationRequest), nameof(IsdmVacationRequestId), typeof(IsdmVacationRequestHeader), false) };
        }

        public ICollection<NavigationRule> GetParent()
        {
            return null;
        }

        public bool CanExport()
        {
            // Export needs an attached request whose IndmRequestState is not the enum's zero
            // value; && stops before the state is read when no request is set.
            return (IsdmVacationRequest != null) && IsdmVacationRequest.IndmRequestState != default(Enums.VacationRequest.IndmVacationRequestState);
        }
    }
}
