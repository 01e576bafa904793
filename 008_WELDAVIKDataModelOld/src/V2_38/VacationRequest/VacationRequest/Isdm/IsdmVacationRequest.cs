/*
 * Concrete vacation request tied to an employee resource and a vacation type from configuration,
 * with a string id property beside each reference. Its navigation points up to
 * IsdmVacationRequestHeader.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_38.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_38.VacationRequest.VacationRequest.Indm;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_38.VacationRequest.VacationRequest.Isdm
{
    /// <summary>
    /// The Employee attribute names the IsdmEmployee property through nameof, so renaming that
    /// property keeps the attribute in step.
    /// </summary>
    [Employee(nameof(IsdmEmployee))]
    [Schema("VacationRequest")]
    [CreateUpdate]
    public class IsdmVacationRequest : IndmVacationRequest, IExportReference, INavigationRules
    {
        #region Properties





        /// <summary>
        /// Reference on configuration
        /// </summary>
        [DoNotRemove]
        [DoNotInsert]
        public IsdmConfigurationEmployeeResource IsdmEmployee { get; set; }

        /// <summary>
        /// Reference on configuration
        /// </summary>
        [DoNotRemove]
        [DoNotInsert]
        public IsdmConfigurationVacationType IsdmVacationType { get; set; }




        [CompareIgnore]
        [ExportIgnore]
        public string IsdmEmployeeId { get; set; }

        [CompareIgnore]
        [ExportIgnore]
        public string IsdmVacationTypeId { get; set; }
        #endregion

        #region Methods
        public ICollection<NavigationRule> GetChildItems()
        {
            // Returns null instead of an empty collection; a request has no child rules.
            return null;
        }

        public ICollection<NavigationRule> GetParent()
        {
            // A single parent rule to IsdmVacationRequestHeader through its IsdmVacationRequestId
            // property, with the flag false. This is the same key the header uses for its child
            // rule.
            return new[]
            {
                new NavigationRule(typeof(IsdmVacationRequestHeader), nameof(IsdmVacationRequestHeader.IsdmVacationRequestId)
                    , false)
            };
        }

        #endregion
    }
}
