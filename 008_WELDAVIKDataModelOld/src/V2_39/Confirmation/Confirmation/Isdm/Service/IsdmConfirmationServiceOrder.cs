/*
 * Service order in the Confirmation schema that extends the base confirmation order with three
 * additions: an unplanned-task flag, a local reference to the service system together with its id
 * string, and a collection of service order items. Its navigation rules place the order below
 * IsdmConfirmationHeader and above IsdmConfirmationServiceOrderItem. Both links use the key name
 * IsdmConfirmationServiceOrderId, the foreign key that each item keeps.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_39.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_39.Confirmation.Confirmation.Indm;
using WELDAVIK.DataModel.Old.V2_39.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_39.Generic;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_39.Confirmation.Confirmation.Isdm.Service
{
    [CreateUpdate]
    [Schema(SchemaAttribute.Confirmation)]
    public class IsdmConfirmationServiceOrder : IndmConfirmationOrder, IExportReference, INavigationRules
    {
        public IsdmConfirmationServiceOrder()
        {
            // The nullable flag starts as false, so a newly built order counts as planned instead
            // of unset. Callers can still assign null.
            IsdmIsUnplannedTask = false;
        }
        public bool? IsdmIsUnplannedTask { get; set; }
        public GedmLocalReference IsdmServiceSystem { get; set; }

        [ExportIgnore(ignore: true)]
        [CompareIgnore]
        [Reference(typeof(IsdmConfigurationSystem))]
        public string IsdmServiceSystemId { get; set; }

        /// <summary>
        /// The collection starts as an empty list, so items can be added right away without a null
        /// check.
        /// </summary>
        public ICollection<IsdmConfirmationServiceOrderItem> IsdmOrderItemsService { get; set; } = new List<IsdmConfirmationServiceOrderItem>();

        #region Relationship

        public ICollection<NavigationRule> GetChildItems()
        {
            return new List<NavigationRule>()
            {
            new NavigationRule(typeof(IsdmConfirmationServiceOrderItem), nameof(IsdmConfirmationServiceOrderItem.IsdmConfirmationServiceOrderId), true),
            };
        }
        public ICollection<NavigationRule> GetParent()
        {
            return new NavigationRule[]
            {
            new NavigationRule(typeof(IsdmConfirmationHeader), nameof(IsdmConfirmationServiceOrderItem.IsdmConfirmationServiceOrderId)),
            };
        }
        #endregion Relationship
    }
}
