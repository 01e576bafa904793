/*
 * Defines the root record of a confirmation, which can hold a project order and a service order.
 * Each order is kept both as an object and as a string id that comparison and export skip. Through
 * INavigationRules it reports these two children and no parent, and CanExport always answers yes.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_36.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Old.V2_36.Generic;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_36.Confirmation.Confirmation.Isdm.Project
{
    [Schema("Confirmation")]
    [CreateUpdate]
    [Header]
    public class IsdmConfirmationHeader : GedmProcess, IExportReferenceHeader, IExportReference, INavigationRules
    {
        /// <summary>
        /// Item/template:IsdmConfirmationHeader/IsdmConfirmationProjectOrder
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfirmationProjectOrderId { get; set; }
        /// <summary>
        /// Item/template:IsdmConfirmationHeader/IsdmConfirmationProjectOrder
        /// </summary>
        public IsdmConfirmationProjectOrder IsdmConfirmationProjectOrder { get; set; }
        /// <summary>
        /// Item/template:IsdmConfirmationHeader/IsdmConfirmationServiceOrder
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfirmationServiceOrderId { get; set; }
        /// <summary>
        /// Item/template:IsdmConfirmationHeader/IsdmConfirmationServiceOrder
        /// </summary>
        public IsdmConfirmationServiceOrder IsdmConfirmationServiceOrder { get; set; }

        /// <summary>
        /// Each rule names an id property that lives on this header, not on the child type, and
        /// passes this type as the third argument. The GetParent rules on the two order classes use
        /// the same id names.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return new List<NavigationRule>
            {
                new NavigationRule(typeof(IsdmConfirmationProjectOrder), "IsdmConfirmationProjectOrderId", typeof(IsdmConfirmationHeader), false),
                new NavigationRule(typeof(IsdmConfirmationServiceOrder), "IsdmConfirmationServiceOrderId", typeof(IsdmConfirmationHeader), false),
            };
        }
        public ICollection<NavigationRule> GetParent()
        {
            // Null, not an empty collection, is returned here, so a caller that iterates the
            // result without testing for null will throw.
            return null;
        }
        public bool CanExport()
        {
            return true;
        }
    }
}
