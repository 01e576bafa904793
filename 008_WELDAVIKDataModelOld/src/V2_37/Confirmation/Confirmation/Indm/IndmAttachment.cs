using WELDAVIK.DataModel.Domain;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Old.V2_37.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_37.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Indm
{
    /// <summary>
    /// Attachment held by a confirmation record. Only one of the parent id properties below is
    /// expected to be set for a given attachment, and that id decides which parent rule in
    /// GetParent applies.
    /// </summary>
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IndmAttachment : GedmResource, IExportReference, INavigationRules, IExportDelete
    {
        /// <summary>
        /// Signatures are children of the attachment and are found through
        /// IndmSignature.IndmAttachmentId. The collection starts empty, so code walking it never
        /// meets null.
        /// </summary>
        public virtual ICollection<IndmSignature> IndmSignatures { get; set; } = new List<IndmSignature>();

        /// <summary>
        /// The defaults keep the string properties non-null. IndmFileURI still starts empty even
        /// though its documented minimum length is 1, so a real file URI has to be set before the
        /// record passes that rule.
        /// </summary>
        public IndmAttachment()
        {
            IndmCreatorId = string.Empty;
            IndmFileURI = string.Empty;
            IndmNote = string.Empty;
            // The type defaults to Template and the usage to External. An attachment created
            // without setting them is stored with these values rather than with an unset enum.
            IndmType = IndmAttachmentType.Template;
            IndmUsageType = IndmAttachmentUsageType.External;
            // IndmIsDeleted is not mapped and not stored in the repository. It only travels in
            // JSON, and the export delete contract depends on it.
            IndmIsDeleted = false;
        }

        /// <summary>
        /// Writable property for <see cref="GedmLocalReference"/>.
        /// </summary>
        /// <remarks>
        /// Reference: NULL.
        /// </remarks>
        public GedmLocalReference IndmCategory { get; set; }

        /// <summary>
        /// Writable property for <see cref="string"/>.
        /// </summary>
        /// <remarks>
        /// Reference: Minimum character length: 0. Maximum character length: 50.
        /// </remarks>
        public string IndmCreatorId { get; set; }

        /// <summary>
        /// Writable property for <see cref="string"/>.
        /// </summary>
        /// <remarks>
        /// Reference: Minimum character length: 1. Maximum character length: 255.
        /// </remarks>
        public string IndmFileURI { get; set; }

        /// <summary>
        /// Writable property for <see cref="bool"/>.
        /// </summary>
        /// <remarks>
        /// Reference: NULL.
        /// </remarks>
        [JsonConverter(typeof(NullableBooleanConverter), false)]
        [CompareIgnoreAttribute]
        [RepositoryIgnoreAttribute]
        [NotMapped]
        public bool IndmIsDeleted { get; set; }

        /// <summary>
        /// Writable property for <see cref="string"/>.
        /// </summary>
        /// <remarks>
        /// Reference: NULL.
        /// </remarks>
        public string IndmNote { get; set; }

        /// <summary>
        /// Writable property for <see cref="IndmAttachmentType"/>.
        /// </summary>
        /// <remarks>
        /// Reference: NULL.
        /// </remarks>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmAttachmentType IndmType { get; set; }

        /// <summary>
        /// Writable property for <see cref="IndmAttachmentUsageType"/>.
        /// </summary>
        /// <remarks>
        /// Reference: Value of the enum must not be UNKNOWN.
        /// </remarks>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmAttachmentUsageType IndmUsageType { get; set; }

        /// <summary>
        /// Writable property for <see cref="IndmConfirmationCostId"/>.
        /// </summary>
        [Relationship(nameof(IndmConfirmationCost), "IndmDocuments")]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmConfirmationCostId { get; set; }

        /// <summary>
        /// Writable property for <see cref="IndmConfirmationCost"/>.
        /// </summary>
        /// <remarks>
        /// Reference: NULL.
        /// </remarks>
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationCost IndmConfirmationCost { get; set; }

        /// <summary>
        /// Writable property for <see cref="IndmConfirmationObjectId"/>.
        /// </summary>
        [Relationship(nameof(IndmConfirmationObject), "IndmDocuments")]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmConfirmationObjectId { get; set; }

        /// <summary>
        /// Writable property for <see cref="IndmConfirmationObject"/>.
        /// </summary>
        /// <remarks>
        /// Reference: NULL.
        /// </remarks>
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationObject IndmConfirmationObject { get; set; }

        /// <summary>
        /// Writable property for <see cref="IndmConfirmationOrderItemId"/>.
        /// </summary>
        [Relationship(nameof(IndmConfirmationOrderItem), "IndmDocuments")]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmConfirmationOrderItemId { get; set; }

        /// <summary>
        /// Writable property for <see cref="IndmConfirmationOrderItem"/>.
        /// </summary>
        /// <remarks>
        /// Reference: NULL.
        /// </remarks>
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationOrderItem IndmConfirmationOrderItem { get; set; }

        /// <summary>
        /// Writable property for <see cref="IndmConfirmationMaterialId"/>.
        /// </summary>
        [Relationship(nameof(IndmConfirmationMaterial), "IndmDocuments")]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmConfirmationMaterialId { get; set; }

        /// <summary>
        /// Writable property for <see cref="IndmConfirmationMaterial"/>.
        /// </summary>
        /// <remarks>
        /// Reference: NULL.
        /// </remarks>
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationMaterial IndmConfirmationMaterial { get; set; }

        /// <summary>
        /// Writable property for <see cref="IndmConfirmationChecklistItemId"/>.
        /// </summary>
        [Relationship(nameof(IndmConfirmationChecklistItem), "IndmDocuments")]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmConfirmationChecklistItemId { get; set; }

        /// <summary>
        /// Writable property for <see cref="IndmConfirmationChecklistItem"/>.
        /// </summary>
        /// <remarks>
        /// Reference: NULL.
        /// </remarks>
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationChecklistItem IndmConfirmationChecklistItem { get; set; }

        /// <summary>
        /// Writable property for <see cref="IndmConfirmationResourceAllocationId"/>.
        /// </summary>
        [Relationship(nameof(IndmConfirmationResourceAllocation), "IndmDocuments")]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmConfirmationResourceAllocationId { get; set; }

        /// <summary>
        /// Writable property for <see cref="IndmConfirmationResourceAllocation"/>.
        /// </summary>
        /// <remarks>
        /// Reference: NULL.
        /// </remarks>
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationResourceAllocation IndmConfirmationResourceAllocation { get; set; }

        /// <summary>
        /// Writable property for <see cref="IndmCategoryId"/>.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        [Reference(typeof(IsdmConfigurationFileCategory))]
        public string IndmCategoryId { get; set; }

        #region Interface Implementations

        #region INavigatinRules
        /// <summary>
        /// The rule marks signatures as children through their IndmAttachmentId, so navigation from
        /// an attachment reaches its signatures.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IndmSignature), nameof(IndmSignature.IndmAttachmentId), true),
            };
        }

        /// <summary>
        /// Project and service variants share one id property each. IndmConfirmationOrderItemId
        /// serves both order item types, and IndmConfirmationResourceAllocationId serves both
        /// resource allocation types. The referenced record's type, not the id property, tells them
        /// apart. Adding a new parent type means adding its rule here and an id property with a
        /// matching Relationship attribute.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IsdmConfirmationProjectOrderItem), nameof(IndmConfirmationOrderItemId), typeof(IndmAttachment), true),
                new NavigationRule(typeof(IsdmConfirmationServiceOrderItem), nameof(IndmConfirmationOrderItemId), typeof(IndmAttachment), true),
                new NavigationRule(typeof(IndmConfirmationCost), nameof(IndmConfirmationCostId), typeof(IndmAttachment), true),
                new NavigationRule(typeof(IndmConfirmationObject), nameof(IndmConfirmationObjectId), typeof(IndmAttachment), true),
                new NavigationRule(typeof(IndmConfirmationMaterial), nameof(IndmConfirmationMaterialId), typeof(IndmAttachment), true),
                new NavigationRule(typeof(IndmConfirmationChecklistItem), nameof(IndmConfirmationChecklistItemId), typeof(IndmAttachment), true),
                new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), nameof(IndmConfirmationResourceAllocationId), typeof(IndmAttachment), true),
                new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), nameof(IndmConfirmationResourceAllocationId), typeof(IndmAttachment), true)
            };
        }


        #endregion

        #endregion

    }

}
