namespace WELDAVIK.DataModel.Old.V2_35.Confirmation.Confirmation.Isdm.Service
{
    using System.Collections.Generic;
    using WELDAVIK.DataModel.Domain.Attributes;
    using WELDAVIK.DataModel.Domain.Interfaces;
    using WELDAVIK.DataModel.Old.V2_35.Confirmation.Confirmation.Indm;
    using WELDAVIK.DataModel.Old.V2_35.Generic;

    /// <summary>
    /// Represents the Generic Extension Data Model service order.
    /// </summary>
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IsdmConfirmationServiceOrder : IndmConfirmationOrder, IExportReference, INavigationRules
    {
        /// <summary>
        /// Gets or Sets IsdmIsUnplannedTask .
        /// </summary>
        public bool? IsdmIsUnplannedTask { get; set; }

        /// <summary>
        /// Gets or Sets IsdmOrderItemsService .
        /// </summary>
        public ICollection<IsdmConfirmationServiceOrderItem> IsdmOrderItemsService { get; set; } = new List<IsdmConfirmationServiceOrderItem>();

        /// <summary>
        /// Gets or Sets IsdmServiceSystem.
        /// </summary>
        public GedmLocalReference IsdmServiceSystem { get; set; }

        /// <summary>
        /// Gets or Sets IsdmServiceSystemId .
        /// </summary>
        [ExportIgnore(true)]
        [CompareIgnore]
        public string IsdmServiceSystemId { get; set; }


        /// <summary>
        /// Initializes a new instance of the <see cref="IsdmConfirmationServiceOrder"/> class.
        /// </summary>
        public IsdmConfirmationServiceOrder()
        {
            // Unplanned-task defaults to false rather than null, so a new order states "planned"
            // until a sender sets it; the property type still allows null from deserialization.
            this.IsdmIsUnplannedTask = false;
        }

        #region Navigation Rules
        /// <summary>
        /// Returns the object's children.
        /// </summary>
        /// <returns>The collection of children.</returns>
        public ICollection<NavigationRule> GetChildItems()
        {
            // Order items point back to this order through their IsdmConfirmationServiceOrderId
            // property, the key this rule names. A new list is built on every call, so callers may
            // change it without affecting later calls.
            return new List<NavigationRule>()
            {
                new NavigationRule(typeof(IsdmConfirmationServiceOrderItem), "IsdmConfirmationServiceOrderId", true),
            };
        }


        /// <summary>
        /// Returns the object's parent.
        /// </summary>
        /// <returns>The parent.</returns>
        public ICollection<NavigationRule> GetParent()
        {
            // The header is the only parent rule. A fixed-size array is returned here, so adding
            // to the result throws, unlike the list from GetChildItems.
            return new NavigationRule[]
            {
                new NavigationRule(typeof(Project.IsdmConfirmationHeader), "IsdmConfirmationServiceOrderId",false),
            };
        }
        #endregion Navigation Rules
    }
}
