using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_35.Confirmation.Confirmation.Indm;
using WELDAVIK.DataModel.Old.V2_35.Generic;
using System;

namespace WELDAVIK.DataModel.Old.V2_35.Confirmation.Confirmation.Isdm.Project
{
    /// <summary>
    /// Отчет о выполненных работах по Проекту.
    /// </summary>
    [CreateUpdateAttribute]
    [Schema("Confirmation")]
    public class IsdmConfirmationProjectOrder : IndmConfirmationOrder, IExportReference, INavigationRules
    {
        /// <summary>
        /// Отчет о выполненных работах по Проекту.
        /// </summary>
        public System.Collections.Generic.ICollection<IsdmConfirmationProjectOrderItem> IsdmOrderItemsProject { get; set; } = new System.Collections.Generic.List<IsdmConfirmationProjectOrderItem>();

        /// <summary>
        /// Дата окончания Проекта.
        /// </summary>
        public DateTimeOffset? IsdmProjectEnd { get; set; }

        /// <summary>
        /// Руководитель проекта.
        /// </summary>
        public GedmLocalReference IsdmProjectLeader { get; set; }

        /// <summary>
        /// Дата старта Проекта.
        /// </summary>
        public DateTimeOffset? IsdmProjectStart { get; set; }

        /// <summary>
        /// Руководитель проекта.
        /// </summary>
        [ExportIgnore(true)]
        [CompareIgnore]
        public string IsdmProjectLeaderId { get; set; }

        /// <inheritdoc />
        public System.Collections.Generic.ICollection<NavigationRule> GetChildItems()
            => new System.Collections.Generic.List<NavigationRule>
            {
                new NavigationRule(typeof(IsdmConfirmationProjectOrderItem), nameof(IsdmConfirmationProjectOrderItem.IsdmConfirmationProjectOrderId), true),
            };

        /// <inheritdoc />
        public System.Collections.Generic.ICollection<NavigationRule> GetParent()
            => new[]
            {
                new NavigationRule(typeof(IsdmConfirmationHeader), nameof(IsdmConfirmationHeader.IsdmConfirmationProjectOrderId), false),
            };
    }
}
