/*
 * Describes one point of a configurable checklist: header text, input type, completion and
 * mandatory flags, a sort position, usage, a unit literal, group code and name, plus its pick-list
 * options and attached documents. It belongs to a resource allocation through
 * IndmActualResourceAllocationId, and its navigation object is kept out of JSON. GetChildItems
 * yields two rules: one reaches options by
 * IndmConfirmationChecklistPickList.IndmConfirmationChecklistItemId, the other reaches attachments
 * by IndmAttachment.IndmConfirmationChecklistItemId. GetParent yields two rules that point the
 * same id at the project and the service resource allocation subtypes. IndmIsAccomplished is a
 * nullable bool, so unlike IndmIsDone it can also be unset.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_35.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_35.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Old.V2_35.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_35.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_35.Confirmation.Confirmation.Indm
{
    /// <summary>
    /// Пункт настраиваемого списка.
    /// </summary>
    [CreateUpdateAttribute]
    [Schema("Confirmation")]
    public class IndmConfirmationChecklistItem : GedmResource, IExportReference, INavigationRules
    {
        /// <summary>
        /// Sets defaults for the header and the non-nullable fields. IndmNote,
        /// IndmVolumeUnitLiteral, IndmGroupId, IndmGroupDescription, IndmIsAccomplished and the
        /// allocation link stay null, while both collections start as empty lists from their
        /// initializers.
        /// </summary>
        public IndmConfirmationChecklistItem()
        {
            // The header starts as an empty string, not null.
            IndmHeaderLine = string.Empty;
            // A new point defaults to the Boolean input type, which StringEnumConverter writes by
            // name.
            IndmInputType = IndmChecklistItemType.Boolean;
            // New points start neither done nor mandatory; both values are already the bool
            // default.
            IndmIsDone = false;
            IndmIsMandatory = false;
            // Every new point gets position 0. Points created without an explicit sequence
            // therefore tie, and their relative order depends on whatever sorts them.
            IndmSortSequence = 0;
            // The property has the same name as its enum type, and C# resolves
            // IndmUsageType.External to the enum member, so this assigns External. Unlike
            // IndmInputType, this property goes through NullableStringToEnumConverter rather than
            // StringEnumConverter.
            IndmUsageType = IndmUsageType.External;
        }
        /// <summary>
        /// Заголовок пункта.
        /// </summary>
        public string IndmHeaderLine { get; set; }

        /// <summary>
        /// Тип контрольного пункта.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmChecklistItemType IndmInputType { get; set; }

        /// <summary>
        /// Наличие требуемого критерия.
        /// </summary>
        public bool? IndmIsAccomplished { get; set; }

        /// <summary>
        /// Отметка о выполнении работ по пункту.
        /// </summary>
        public bool IndmIsDone { get; set; }

        /// <summary>
        /// Признак обязательности заполнения пункта.
        /// </summary>
        public bool IndmIsMandatory { get; set; }

        /// <summary>
        /// Примечание по пункту.
        /// </summary>
        public string IndmNote { get; set; }

        /// <summary>
        /// Последовательность пункта в списке.
        /// </summary>
        public int IndmSortSequence { get; set; }

        /// <summary>
        /// Использование пункта.
        /// </summary>
        [JsonConverter(typeof(NullableStringToEnumConverter))]
        public IndmUsageType IndmUsageType { get; set; }

        /// <summary>
        /// Литера единицы измерения.
        /// </summary>
        public string IndmVolumeUnitLiteral { get; set; }

        /// <summary>
        /// Пункты чекболоксов.
        /// </summary>
        public System.Collections.Generic.ICollection<IndmConfirmationChecklistPickList> IndmPicklistItems { get; set; } = new System.Collections.Generic.List<IndmConfirmationChecklistPickList>();

        /// <summary>
        /// Сопутствующие документы.
        /// </summary>
        public virtual System.Collections.Generic.ICollection<IndmAttachment> IndmDocuments { get; set; } = new System.Collections.Generic.List<IndmAttachment>();

        /// <summary>
        /// Код группы пунктов.
        /// </summary>
        public string IndmGroupId { get; set; }

        /// <summary>
        /// Наименование группы пунктов.
        /// </summary>
        public string IndmGroupDescription { get; set; }

        /// <summary>
        /// Распределение ресурсов.
        /// </summary>
        [Relationship(nameof(IndmConfirmationResourceAllocation), nameof(IndmConfirmationResourceAllocation.IndmChecklist))]
        [ExportIgnore(true)]
        [CompareIgnore]
        public string IndmActualResourceAllocationId { get; set; }

        /// <summary>
        /// Распределение ресурсов.
        /// </summary>
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationResourceAllocation IndmActualResourceAllocation { get; set; }

        /// <inheritdoc />
        public System.Collections.Generic.ICollection<NavigationRule> GetChildItems()
            => new[]
            {
                new NavigationRule(typeof(IndmConfirmationChecklistPickList), nameof(IndmConfirmationChecklistPickList.IndmConfirmationChecklistItemId), true),
                new NavigationRule(typeof(IndmAttachment), nameof(IndmAttachment.IndmConfirmationChecklistItemId), true),
            };

        /// <inheritdoc />
        public System.Collections.Generic.ICollection<NavigationRule> GetParent()
            => new[]
            {
               new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), nameof(IndmActualResourceAllocationId), typeof(IndmConfirmationChecklistItem), true),
               new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), nameof(IndmActualResourceAllocationId), typeof(IndmConfirmationChecklistItem), true),
            };
    }
}
