/*
 * Header for one IsdmVacationRequest, holding the request and its Id. It lists the request as its
 * only child and has no parent. CanExport depends on the request's state, as it does for the
 * service request header.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_39.VacationRequest.VacationRequest.Indm;
using System.Collections.Generic;
using WELDAVIK.DataModel.Old.V2_39.Enums.VacationRequest;

namespace WELDAVIK.DataModel.Old.V2_39.VacationRequest.VacationRequest.Isdm
{
    [Schema("VacationRequest")]
    [CreateUpdate]
    [Header]
    public class IsdmVacationRequestHeader : IndmVacationRequestHeader, IExportReferenceHeader, IExportReference, INavigationRules
    {
        #region Navigation Rules

        [CompareIgnore]
        [ExportIgnore]
        public string IsdmVacationRequestId { get; set; }

        public IsdmVacationRequest IsdmVacationRequest { get; set; }

        public ICollection<NavigationRule> GetChildItems()
        {
            return new List<NavigationRule>
            {
                new NavigationRule(typeof(IsdmVacationRequest), nameof(IsdmVacationRequestId), typeof(IsdmVacationRequestHeader), false)
            };
        }

        public ICollection<NavigationRule> GetParent()
        {
            return null;
        }

        public bool CanExport()
        {
            // Returns false when no request is attached or its IndmRequestState is still Created,
            // the default set by IndmVacationRequest's constructor; a newly built request
            // therefore does not export until its state changes.
            return IsdmVacationRequest != null && IsdmVacationRequest.IndmRequestState != IndmVacationRequestState.Created;
        }

        #endregion Navigation Rules
    }
}
