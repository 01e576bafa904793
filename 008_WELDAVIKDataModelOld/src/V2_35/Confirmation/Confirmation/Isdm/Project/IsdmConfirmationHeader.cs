using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_35.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Old.V2_35.Generic;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_35.Confirmation.Confirmation.Isdm.Project
{
    /// <summary>
    /// Шапка Отчета о выполненных работах по проекту.
    /// </summary>
    [CreateUpdateAttribute]
    [Schema("Confirmation")]
    [Header]
    public class IsdmConfirmationHeader : GedmProcess, IExportReferenceHeader, IExportReference, INavigationRules
    {
        /// <summary>
        /// Отчет о выполненных работах по Проекту.
        /// </summary>
        [ExportIgnore(true)]
        [CompareIgnore]
        public string IsdmConfirmationProjectOrderId { get; set; }
        /// <summary>
        /// Отчет о выполненных работах по Проекту.
        /// </summary>
        public IsdmConfirmationProjectOrder IsdmConfirmationProjectOrder { get; set; }

        /// <summary>
        /// Отчет о выполненных работах по Договору обслуживания.
        /// </summary>
        [ExportIgnore(true)]
        [CompareIgnore]
        public string IsdmConfirmationServiceOrderId { get; set; }
        /// <summary>
        /// Отчет о выполненных работах по Договору обслуживания.
        /// </summary>
        public IsdmConfirmationServiceOrder IsdmConfirmationServiceOrder { get; set; }

        /// <inheritdoc />
        public System.Collections.Generic.ICollection<NavigationRule> GetChildItems()
            => new System.Collections.Generic.List<NavigationRule>
            {
                new NavigationRule(typeof(IsdmConfirmationProjectOrder), nameof(IsdmConfirmationProjectOrderId), typeof(IsdmConfirmationHeader), false),
                new NavigationRule(typeof(IsdmConfirmationServiceOrder), nameof(IsdmConfirmationServiceOrderId), typeof(IsdmConfirmationHeader), false)
            };

        /// <inheritdoc />
        public System.Collections.Generic.ICollection<NavigationRule> GetParent() => null;

        /// <inheritdoc />
        public bool CanExport() => true;
    }
}
