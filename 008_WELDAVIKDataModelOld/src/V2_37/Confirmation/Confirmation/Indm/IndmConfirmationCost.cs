using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_37.Generic;
using WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Isdm.Service;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Indm
{
    /// <summary>
    /// Cost line of a confirmation, attached either to a confirmation object or to a project or
    /// service resource allocation. Its documents are children.
    /// </summary>
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IndmConfirmationCost : GedmResource, IExportReference, INavigationRules, IExportDelete
    {
        /// <summary>
        /// The name IndmDocuments is referred to by string from IndmAttachment's Relationship
        /// attribute, so it must stay the same.
        /// </summary>
        public virtual ICollection<IndmAttachment> IndmDocuments { get;  set; } = new List<IndmAttachment>();

        /// <summary>
        /// The cost factor defaults to 1 and the amount to zero. A new cost therefore carries no
        /// amount until IndmCosts is set, and the factor starts at 1, not 0.
        /// </summary>
        public IndmConfirmationCost()
        {
            IndmActualCostFactor = 1;
            IndmCostBase = string.Empty;
            IndmCostCurrency = string.Empty;
            IndmCosts = decimal.Zero;
            IndmCostType = string.Empty;
            IndmNote = string.Empty;
            // IndmIsDeleted is not mapped and is ignored by the repository. It exists only for
            // JSON and export deletion.
            IndmIsDeleted = false;
        }

        /// <summary>
        /// Writable property for <see cref="int"/>.
        /// </summary>
        /// <remarks>
        /// Reference: NULL.
        /// </remarks>
        public int IndmActualCostFactor { get; set; }

        /// <summary>
        /// Writable property for <see cref="GedmLocalReference"/>.
        /// </summary>
        /// <remarks>
        /// Reference: NULL.
        /// </remarks>
        public GedmLocalReference IndmConfigurationCostType { get; set; }

        /// <summary>
        /// Writable property for <see cref="string"/>.
        /// </summary>
        /// <remarks>
        /// Reference: Minimum character length: 0. Maximum character length: 50.
        /// </remarks>
        public string IndmCostBase { get; set; }

        /// <summary>
        /// Writable property for <see cref="string"/>.
        /// </summary>
        /// <remarks>
        /// Reference: Minimum character length: 0. Maximum character length: 50.
        /// </remarks>
        public string IndmCostCurrency { get; set; }

        /// <summary>
        /// Writable property for <see cref="string"/>.
        /// </summary>
        /// <remarks>
        /// Reference: Minimum character length: 0. Maximum character length: 50.
        /// </remarks>
        public string IndmCostType { get; set; }

        /// <summary>
        /// Writable property for <see cref="GedmLocalReference"/>.
        /// </summary>
        /// <remarks>
        /// Reference: NULL.
        /// </remarks>
        public GedmLocalReference IndmCostUnit { get; set; }

        /// <summary>
        /// Writable property for <see cref="decimal"/>.
        /// </summary>
        /// <remarks>
        /// Reference: NULL.
        /// </remarks>
        public decimal IndmCosts { get; set; }

        /// <summary>
        /// Writable property for <see cref="bool"/>.
        /// </summary>
        /// <remarks>
        /// Reference: NULL.
        /// </remarks>
        [JsonConverter(typeof(NullableBooleanConverter), false)]
        [CompareIgnore]
        [RepositoryIgnore]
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
        /// Writable property for <see cref="IndmConfirmationResourceAllocationId"/>.
        /// </summary>
        [Relationship(nameof(IndmConfirmationResourceAllocation), nameof(IndmCosts))]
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
        /// Writable property for <see cref="IndmConfirmationObjectId"/>.
        /// </summary>
        [Relationship(nameof(IndmConfirmationObject), nameof(IndmCosts))]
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
        /// Writable property for <see cref="IndmCostUnitId"/>.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        [Reference(typeof(IsdmConfigurationQuantityUnit))]
        public string IndmCostUnitId { get; set; }

        /// <summary>
        /// Writable property for <see cref="IndmConfigurationCostTypeId"/>.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        [Reference(typeof(IsdmConfigurationCostType))]
        public string IndmConfigurationCostTypeId { get; set; }

        #region Interface Implementations

        #region INavigatinRules
        /// <summary>
        /// Attachments are linked to a cost through IndmAttachment.IndmConfirmationCostId.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IndmAttachment), nameof(IndmAttachment.IndmConfirmationCostId), true),
            };
        }

        /// <summary>
        /// Both allocation variants share IndmConfirmationResourceAllocationId. The Relationship
        /// attributes on both parent ids name the collection with nameof(IndmCosts), which resolves
        /// to the string "IndmCosts". That string must match the collection name on the parent
        /// class.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IndmConfirmationObject), nameof(IndmConfirmationObjectId), typeof(IndmConfirmationCost), true),
                new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), nameof(IndmConfirmationResourceAllocationId), typeof(IndmConfirmationCost), true),
                new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), nameof(IndmConfirmationResourceAllocationId), typeof(IndmConfirmationCost), true)
            };
        }


        #endregion

        #endregion
    }
}
