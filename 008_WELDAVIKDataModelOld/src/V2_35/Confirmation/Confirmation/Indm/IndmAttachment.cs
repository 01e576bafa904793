/*
 * Describes a document attached to confirmation data: a file URI, creator id, note, type and usage
 * enums, a category reference and a collection of signatures. An attachment can sit under a cost,
 * object, order item, material, checklist item or resource allocation. Each link is a string id
 * plus a navigation property that JsonIgnore keeps out of JSON, and the Relationship attribute
 * names the inverse IndmDocuments collection on that owner. GetChildItems returns a single rule
 * that reaches signatures through IndmSignature.IndmAttachmentId. GetParent returns eight rules,
 * where the order item id and the resource allocation id each appear twice, once for the project
 * subtype and once for the service subtype, so either concrete owner is found through the same
 * property.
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
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace WELDAVIK.DataModel.Old.V2_35.Confirmation.Confirmation.Indm
{
    /// <summary>
    /// Прикрепленный документ.
    /// </summary>
    [CreateUpdateAttribute]
    [Schema("Confirmation")]
    public class IndmAttachment : GedmResource, IExportReference, INavigationRules, IExportDelete
    {
        /// <summary>
        /// Gives every new attachment non-null strings and fixed enum defaults, so these fields
        /// never serialize as null on a fresh object. IndmCategory, IndmCategoryId and all owner
        /// ids and navigation properties stay null. IndmSignatures already holds an empty list,
        /// because its property initializer runs before this constructor body.
        /// </summary>
        public IndmAttachment()
        {
            // The creator id starts as an empty string instead of null, so code reading a fresh
            // instance can call string members on it without a null check.
            IndmCreatorId = string.Empty;
            // The file URI also starts empty, so on a new object an empty string, not null, is the
            // no-value case to test for.
            IndmFileURI = string.Empty;
            // The note follows the same rule and starts as an empty string.
            IndmNote = string.Empty;
            // New attachments are Template documents; StringEnumConverter writes this to JSON as
            // the enum member name, not its number.
            IndmType = IndmAttachmentType.Template;
            // Usage defaults to External and is likewise written by name through
            // StringEnumConverter.
            IndmUsageType = IndmAttachmentUsageType.External;
            // False is already the bool default. Because the property is NotMapped, Entity
            // Framework neither stores nor loads it, so an attachment read from the database keeps
            // this false until code sets it. In JSON it goes through NullableBooleanConverter
            // instead of the default bool handling.
            IndmIsDeleted = false;
        }
        /// <summary>
        /// Папка Документов.
        /// </summary>
        public GedmLocalReference IndmCategory { get; set; }

        /// <summary>
        /// Создатель документа.
        /// </summary>
        public string IndmCreatorId { get; set; }

        /// <summary>
        /// URI файла документа.
        /// </summary>
        public string IndmFileURI { get; set; }

        /// <summary>
        /// Признак удаления для ТООР.
        /// </summary>
        [CompareIgnore]
        [RepositoryIgnore]
        [NotMapped]
        [JsonConverter(typeof(NullableBooleanConverter), false)]
        public bool IndmIsDeleted { get; set; }

        /// <summary>
        /// Примечание к документу.
        /// </summary>
        public string IndmNote { get; set; }

        /// <summary>
        /// Тип документа.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmAttachmentType IndmType { get; set; }

        /// <summary>
        /// Тип использования документа.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmAttachmentUsageType IndmUsageType { get; set; }

        /// <summary>
        /// Расходы.
        /// </summary>
        [Relationship(nameof(IndmConfirmationCost), nameof(IndmConfirmationCost.IndmDocuments))]
        [ExportIgnore(true)]
        [CompareIgnore]
        public string IndmConfirmationCostId { get; set; }

        /// <summary>
        /// Расходы.
        /// </summary>
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationCost IndmConfirmationCost { get; set; }

        /// <summary>
        /// Описание проекта.
        /// </summary>
        [Relationship(nameof(IndmConfirmationObject), nameof(IndmConfirmationObject.IndmDocuments))]
        [ExportIgnore(true)]
        [CompareIgnore]
        public string IndmConfirmationObjectId { get; set; }

        /// <summary>
        /// Описание проекта.
        /// </summary>
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationObject IndmConfirmationObject { get; set; }

        /// <summary>
        /// Строка отчета о выполненных работах.
        /// </summary>
        [Relationship(nameof(IndmConfirmationOrderItem), nameof(IndmConfirmationOrderItem.IndmDocuments))]
        [ExportIgnore(true)]
        [CompareIgnore]
        public string IndmConfirmationOrderItemId { get; set; }

        /// <summary>
        /// Строка отчета о выполненных работах.
        /// </summary>
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationOrderItem IndmConfirmationOrderItem { get; set; }

        /// <summary>
        /// Работа.
        /// </summary>
        [Relationship(nameof(IndmConfirmationMaterial), nameof(IndmConfirmationMaterial.IndmDocuments))]
        [ExportIgnore(true)]
        [CompareIgnore]
        public string IndmConfirmationMaterialId { get; set; }

        /// <summary>
        /// Работа.
        /// </summary>
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationMaterial IndmConfirmationMaterial { get; set; }

        /// <summary>
        /// Настраиваемый список.
        /// </summary>
        [Relationship(nameof(IndmConfirmationChecklistItem), nameof(IndmConfirmationChecklistItem.IndmDocuments))]
        [ExportIgnore(true)]
        [CompareIgnore]
        public string IndmConfirmationChecklistItemId { get; set; }

        /// <summary>
        /// Настраиваемый список.
        /// </summary>
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationChecklistItem IndmConfirmationChecklistItem { get; set; }

        /// <summary>
        /// Распределение ресурсов.
        /// </summary>
        [Relationship(nameof(IndmConfirmationResourceAllocation), nameof(IndmConfirmationResourceAllocation.IndmDocuments))]
        [ExportIgnore(true)]
        [CompareIgnore]
        public string IndmConfirmationResourceAllocationId { get; set; }

        /// <summary>
        /// Распределение ресурсов.
        /// </summary>
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationResourceAllocation IndmConfirmationResourceAllocation { get; set; }

        /// <summary>
        /// Папка Документов.
        /// </summary>
        [ExportIgnore(true)]
        [CompareIgnore]
        public string IndmCategoryId { get; set; }

        /// <summary>
        /// Список подписей документа.
        /// </summary>
        public virtual System.Collections.Generic.ICollection<IndmSignature> IndmSignatures { get; set; } = new System.Collections.Generic.List<IndmSignature>();

        /// <inheritdoc />
        public System.Collections.Generic.ICollection<NavigationRule> GetChildItems()
            => new[]
            {
                new NavigationRule(typeof(IndmSignature), nameof(IndmSignature.IndmAttachmentId), true),
            };

        /// <inheritdoc />
        public System.Collections.Generic.ICollection<NavigationRule> GetParent()
            => new[]
            {
                new NavigationRule(typeof(IsdmConfirmationProjectOrderItem), nameof(IndmConfirmationOrderItemId), typeof(IndmAttachment), true),
                new NavigationRule(typeof(IsdmConfirmationServiceOrderItem), nameof(IndmConfirmationOrderItemId), typeof(IndmAttachment), true),
                new NavigationRule(typeof(IndmConfirmationCost), nameof(IndmConfirmationCostId), typeof(IndmAttachment), true),
                new NavigationRule(typeof(IndmConfirmationObject), nameof(IndmConfirmationObjectId), typeof(IndmAttachment), true),
                new NavigationRule(typeof(IndmConfirmationMaterial), nameof(IndmConfirmationMaterialId), typeof(IndmAttachment), true),
                new NavigationRule(typeof(IndmConfirmationChecklistItem), nameof(IndmConfirmationChecklistItemId), typeof(IndmAttachment), true),
                new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), nameof(IndmConfirmationResourceAllocationId), typeof(IndmAttachment), true),
                new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), nameof(IndmConfirmationResourceAllocationId), typeof(IndmAttachment), true),
            };
    }
}
