/*
 * Header record for one V2_37 vacation request that stores the request's id and object, declares
 * that request as its single child and has no parent. Unlike the Time and Activity headers here,
 * it allows export only after the attached request has moved past its initial state.
 */
using System.Collections.Generic;
using WELDAVIK.DataModel.Old.V2_37.VacationRequest.VacationRequest.Indm;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;

namespace WELDAVIK.DataModel.Old.V2_37.VacationRequest.VacationRequest.Isdm
{
    [Schema(nameof(V2_37.VacationRequest))]
    [CreateUpdate]
    [Header]
    public class IsdmVacationRequestHeader : IndmVacationRequestHeader, IExportReferenceHeader, INavigationRules
    {
        #region Navigation links
        [ExportIgnore]
        [CompareIgnore]
        public string IsdmVacationRequestId { get; set; }
        public IsdmVacationRequest IsdmVacationRequest { get; set; }
        #endregion

        #region Helper methods

        /// <summary>
        /// The rule is keyed on this header's own IsdmVacationRequestId, with the header type as
        /// navigationPropertyType.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return new List<NavigationRule>()
            {
                new NavigationRule(
                    navigationType: typeof(IsdmVacationRequest),
                    navigationPropertyName: nameof(IsdmVacationRequestId),
                    navigationPropertyType: typeof(IsdmVacationRequestHeader),
                    isCollection: false)
            };
        }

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
            // Example: a new IsdmVacationRequest keeps the constructor's Created state, so this
            // returns false. After IndmRequestState is set to any other value, it returns true.
            // When IsdmVacationRequest is null, it returns false without reading the state,
            // because && short-circuits.
            return IsdmVacationRequest != null && IsdmVacationRequest.IndmRequestState != Enums.VacationRequest.IndmVacationRequestState.Created;
        }
        #endregion

        #endregion
    }
}
