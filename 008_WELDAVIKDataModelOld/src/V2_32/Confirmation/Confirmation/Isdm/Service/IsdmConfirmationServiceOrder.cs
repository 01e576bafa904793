/*
 * Confirmation service order that adds service items, an unplanned-task flag and a service system
 * reference to IndmConfirmationOrder. Through INavigationRules it describes its place in the data
 * hierarchy: the items sit below it and point back by IsdmConfirmationServiceOrderId, while
 * IsdmConfirmationHeader sits above it and holds that same id. Both rule methods build a new
 * collection on every call.
 */
using WELDAVIK.DataModel.Domain;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Enums;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_32.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_32.Confirmation.Confirmation.Indm;
using WELDAVIK.DataModel.Old.V2_32.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_32.Generic;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_32.Confirmation.Confirmation.Isdm.Service
{
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IsdmConfirmationServiceOrder : IndmConfirmationOrder, IExportReference, INavigationRules
    {
        /// <summary>
        /// A new order starts with an empty list, so items can be added without a null check,
        /// although the setter can still assign null.
        /// </summary>
        public ICollection<IsdmConfirmationServiceOrderItem> IsdmOrderItemsService { get; set; } = new List<IsdmConfirmationServiceOrderItem>();

        #region INavigationRules

        public ICollection<NavigationRule> GetChildItems()
        {
            // The boolean argument is true for this child rule and false for the parent rule in
            // GetParent.
            return new List<NavigationRule>
            {
                new NavigationRule(typeof(IsdmConfirmationServiceOrderItem), nameof(IsdmConfirmationServiceOrderItem.IsdmConfirmationServiceOrderId), true)
            };
        }

        /// <summary>
        /// Gibt die Liste der Verweise in der Datenhierarchie nach oben zurück.
        /// </summary>
        /// <returns><see cref="NavigationRule" /> or null if no NavigationRule exist</returns>
        public ICollection<NavigationRule> GetParent()
        {
            // The key named here belongs to the header type, so the header holds this order's id.
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IsdmConfirmationHeader), nameof(IsdmConfirmationHeader.IsdmConfirmationServiceOrderId), false)
            };
        }

        #endregion

        /// <summary>
        /// Nullable, but the constructor sets it to false, so it is null only when null is assigned
        /// or deserialized.
        /// </summary>
        public bool? IsdmIsUnplannedTask { get; set; }

        public GedmLocalReference IsdmServiceSystem { get; set; }
        /// <summary>
        /// The string id for IsdmServiceSystem is kept beside the object and carries CompareIgnore
        /// and ExportIgnore.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmServiceSystemId { get; set; }

        public IsdmConfirmationServiceOrder() : base()
        {
            IsdmIsUnplannedTask = false;
        }
    }
}
