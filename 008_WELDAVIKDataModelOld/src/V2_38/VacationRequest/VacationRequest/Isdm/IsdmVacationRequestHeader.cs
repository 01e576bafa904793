/*
 * Header that owns one IsdmVacationRequest and exposes it as its only child. It allows export only
 * once the request has moved past its initial state.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_38.VacationRequest.VacationRequest.Indm;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_38.VacationRequest.VacationRequest.Isdm
{
    [Schema("VacationRequest")]
    [CreateUpdate]
    [Header]
    public class IsdmVacationRequestHeader : IndmVacationRequestHeader, IExportReferenceHeader
    {
        #region Properties

        [CompareIgnore]
        [ExportIgnore]
        public string IsdmVacationRequestId { get; set; }

        public IsdmVacationRequest IsdmVacationRequest { get; set; }
        #endregion

        #region Methods
        public ICollection<NavigationRule> GetChildItems()
        {
            return new List<NavigationRule>
            {
                new NavigationRule(typeof(IsdmVacationRequest), nameof(IsdmVacationRequestId)
                    , typeof(IsdmVacationRequestHeader), false)
            };
        }

        public ICollection<NavigationRule> GetParent()
        {
            return null;
        }

        public bool CanExport()
        {
            // The null test comes first and short-circuits, so a header without a loaded request
            // returns false instead of throwing. For example, a request in Created gives false,
            // and any other state gives true.
            return IsdmVacationRequest != null && (IsdmVacationRequest.IndmRequestState != Enums.VacationRequest.IndmVacationRequestState.Created);
        }
        #endregion
    }
}
