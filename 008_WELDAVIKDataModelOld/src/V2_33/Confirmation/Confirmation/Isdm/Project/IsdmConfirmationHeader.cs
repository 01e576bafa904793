/*
 * Marks the top of a confirmation tree. It holds optional keys to one project order and one
 * service order, and it points down to them through its own key properties. GetParent returns null
 * rather than an empty collection, and CanExport always returns true.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_33.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Old.V2_33.Generic;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_33.Confirmation.Confirmation.Isdm.Project
{
    [Schema("Confirmation")]
    [CreateUpdate]
    [Header]
    public class IsdmConfirmationHeader : GedmProcess, IExportReferenceHeader, IExportReference, INavigationRules
    {
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfirmationProjectOrderId { get; set; }
        public IsdmConfirmationProjectOrder IsdmConfirmationProjectOrder { get; set; }

        public ICollection<NavigationRule> GetChildItems()
        {
            // Both rules name keys on this header, not on the orders, as navigationPropertyType
            // shows. isCollection false records that each key selects at most one order.
            return new List<NavigationRule>
            {
                new NavigationRule(
                navigationType: typeof(IsdmConfirmationProjectOrder),
                navigationPropertyName: nameof(IsdmConfirmationProjectOrderId),
                navigationPropertyType: typeof(IsdmConfirmationHeader),
                isCollection: false),
                new NavigationRule(
                navigationType: typeof(IsdmConfirmationServiceOrder),
                navigationPropertyName: nameof(IsdmConfirmationServiceOrderId),
                navigationPropertyType: typeof(IsdmConfirmationHeader),
                isCollection: false)
            };
        }

        public ICollection<NavigationRule> GetParent()
        {
            // Callers walking upward get null here, not an empty list, so they must stop on null.
            return null;
        }
        public bool CanExport()
        {
            return true;
        }

        /// <summary>
        /// Service order key, placed after the methods. GetChildItems and
        /// IsdmConfirmationServiceOrder.GetParent both refer to it by name.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfirmationServiceOrderId { get; set; }
        public IsdmConfirmationServiceOrder IsdmConfirmationServiceOrder { get; set; }
    }
}
