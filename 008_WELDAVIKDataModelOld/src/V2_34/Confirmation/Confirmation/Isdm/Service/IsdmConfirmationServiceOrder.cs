/*
 * Service branch of a confirmation, parallel to the project order. It holds an unplanned-task flag
 * and a service system reference, keeps its order items in IsdmOrderItemsService, and links up to
 * IsdmConfirmationHeader through the IsdmConfirmationServiceOrderId field that the header stores.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_34.Confirmation.Confirmation.Indm;
using WELDAVIK.DataModel.Old.V2_34.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_34.Generic;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_34.Confirmation.Confirmation.Isdm.Service
{
    /// <summary>
    /// Service confirmation
    /// </summary>
    [SchemaAttribute("Confirmation")]
    [CreateUpdateAttribute]
    public class IsdmConfirmationServiceOrder : IndmConfirmationOrder, IExportReference, INavigationRules
    {
        /// <summary>
        /// Nullable, but the constructor sets it to false, so it is null only if something assigns
        /// null later.
        /// </summary>
        public bool? IsdmIsUnplannedTask { get; set; }

        public GedmLocalReference IsdmServiceSystem { get; set; }

        /// <summary>
        /// Service system id.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmServiceSystemId { get; set; }

        /// <summary>
        /// Inverse end named by the Relationship attribute on
        /// IsdmConfirmationServiceOrderItem.IsdmConfirmationServiceOrderId. It starts as an empty
        /// list, and because the items' back-reference is JsonIgnore, JSON nests items only in this
        /// direction.
        /// </summary>
        public ICollection<IsdmConfirmationServiceOrderItem> IsdmOrderItemsService { get; set; } = new List<IsdmConfirmationServiceOrderItem>();

        public ICollection<NavigationRule> GetChildItems()
        {
            // Items are found by their IsdmConfirmationServiceOrderId field.
            return new List<NavigationRule>()
            {
                new NavigationRule(typeof(IsdmConfirmationServiceOrderItem), "IsdmConfirmationServiceOrderId", true) //childs of service
            };
        }

        public ICollection<NavigationRule> GetParent()
        {
            // The key is the header's own IsdmConfirmationServiceOrderId field, and the rule
            // passes false like the header's matching child rule.
            return new[]{new NavigationRule(typeof(IsdmConfirmationHeader), "IsdmConfirmationServiceOrderId", false) //referencing header exactly
            };
        }

        public IsdmConfirmationServiceOrder()
        {
            this.IsdmIsUnplannedTask = false;
        }
    }
}
