/*
 * Models a service confirmation order: it extends the base confirmation order with a collection of
 * service order items, an unplanned-task flag, and a local reference to a service system together
 * with that system's id. Its navigation rules make the items children, found through their
 * IsdmConfirmationServiceOrderId, and make the confirmation header the parent.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using WELDAVIK.DataModel.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Confirmation.Confirmation.Indm;
using WELDAVIK.DataModel.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Generic;

namespace WELDAVIK.DataModel.Confirmation.Confirmation.Isdm.Service
{
    [Schema("Confirmation")]
    [CreateUpdate]
    // ReSharper disable once UnusedType.Global
    public class IsdmConfirmationServiceOrder : IndmConfirmationOrder, IExportReference, INavigationRules
    {
        /// <summary>
        /// Starts as an empty list, so a new order can take items straight away without a null
        /// check.
        /// </summary>
        public ICollection<IsdmConfirmationServiceOrderItem> IsdmOrderItemsService { get; set; } = new List<IsdmConfirmationServiceOrderItem>();

        public IsdmConfirmationServiceOrder()
        {
            // New orders start with the flag set to false rather than null, although the nullable
            // type still lets a caller set null later.
            IsdmIsUnplannedTask = false;
        }

        public bool? IsdmIsUnplannedTask { get; set; }

        /// <summary>
        /// 0..1 Global Reference <br />
        /// 0..1 Local Reference <br />
        /// Gedm SwitchReferenceSet element <br />
        /// </summary>
        public GedmLocalReference IsdmServiceSystem { get; set; }

        /// <summary>
        /// This is the id column for IsdmServiceSystem; the Reference attribute ties it to
        /// IsdmConfigurationSystem.
        /// </summary>
        [ExportIgnore(true)]
        [CompareIgnore]
        [Reference(typeof(IsdmConfigurationSystem))]
        public string IsdmServiceSystemId { get; set; }

        /// <summary>
        /// Builds a new list on every call with one rule, which finds items through their order id.
        /// The nameof keeps the key name in step with the property on the item class.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return new List<NavigationRule>()
            {
                new NavigationRule(typeof(IsdmConfirmationServiceOrderItem), nameof(IsdmConfirmationServiceOrderItem.IsdmConfirmationServiceOrderId), true)
            };
        }

        /// <summary>
        /// The header's key is given as a plain string, so renaming that property will not cause a
        /// compile error here.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IsdmConfirmationHeader), "IsdmConfirmationServiceOrderId", false)
            };
        }
    }
}
