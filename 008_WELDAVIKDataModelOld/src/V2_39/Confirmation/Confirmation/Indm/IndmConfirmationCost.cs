/*
 * Models one cost line of a confirmation, made of an amount, currency, cost base, cost type,
 * factor and note. It also holds local references to a configured cost type and quantity unit,
 * each paired with an id property. A cost can hang under a confirmation object or under a project
 * or service resource allocation. GetParent lists all three parent routes over two foreign keys,
 * and GetChildItems lists attached documents keyed by IndmConfirmationCostId. IndmIsDeleted is a
 * transient flag that is not mapped to storage.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Domain.Enums;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_39.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_39.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_39.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Old.V2_39.Generic;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace WELDAVIK.DataModel.Old.V2_39.Confirmation.Confirmation.Indm
{
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IndmConfirmationCost : GedmResource, IExportReference, INavigationRules, IExportDelete
    {
        /// <summary>
        /// The factor starts at 1 while the amount starts at zero and the text fields start empty,
        /// so a fresh cost never carries null strings.
        /// </summary>
        public IndmConfirmationCost()
        {
            IndmActualCostFactor = 1;
            IndmCostBase = string.Empty;
            IndmCostCurrency = string.Empty;
            IndmCosts = decimal.Zero;
            IndmCostType = string.Empty;
            IndmNote = string.Empty;
            IndmIsDeleted = false;
        }

        /// <summary>
        /// The reference objects below sit beside the id properties IndmConfigurationCostTypeId and
        /// IndmCostUnitId, which are marked with ExportIgnore and CompareIgnore.
        /// </summary>
        public int IndmActualCostFactor { get; set; }
        public GedmLocalReference IndmConfigurationCostType { get; set; }
        public string IndmCostBase { get; set; }
        public string IndmCostCurrency { get; set; }
        public string IndmCostType { get; set; }
        public GedmLocalReference IndmCostUnit { get; set; }
        public decimal IndmCosts { get; set; }

        /// <summary>
        /// NotMapped keeps this flag out of the Entity Framework model, so it is never a stored
        /// column; the JSON converter is given false as its argument.
        /// </summary>
        [JsonConverter(typeof(NullableBooleanConverter), false)]
        [CompareIgnore]
        [RepositoryIgnore]
        [NotMapped]
        public bool IndmIsDeleted { get; set; }
        
        public string IndmNote { get; set; }

        /// <summary>
        /// The first of two alternative parent links; the Relationship attribute names the
        /// allocation's IndmCosts collection.
        /// </summary>
        [ExportIgnore]
        [CompareIgnore]
        [Relationship("IndmConfirmationResourceAllocation", "IndmCosts")]
        public string IndmConfirmationResourceAllocationId { get; set; }

        [NavigationIgnore(true)]
        [JsonIgnore]
        [ExportIgnore]
        [CompareIgnore]
        public IndmConfirmationResourceAllocation IndmConfirmationResourceAllocation { get; set; }
        
        /// <summary>
        /// The second parent link, to a confirmation object's IndmCosts collection; nothing in this
        /// class makes the two links exclusive.
        /// </summary>
        [ExportIgnore]
        [CompareIgnore]
        [Relationship("IndmConfirmationObject", "IndmCosts")]
        public string IndmConfirmationObjectId { get; set; }

        [NavigationIgnore(true)]
        [JsonIgnore]
        [ExportIgnore]
        [CompareIgnore]
        public IndmConfirmationObject IndmConfirmationObject { get; set; }
        
        /// <summary>
        /// The Reference attribute names IsdmConfigurationQuantityUnit as the target of this id.
        /// </summary>
        [ExportIgnore]
        [CompareIgnore]
        [Reference(typeof(IsdmConfigurationQuantityUnit))]
        public string IndmCostUnitId { get; set; }
        
        /// <summary>
        /// The Reference attribute names IsdmConfigurationCostType as the target of this id.
        /// </summary>
        [ExportIgnore]
        [CompareIgnore]
        [Reference(typeof(IsdmConfigurationCostType))]
        public string IndmConfigurationCostTypeId { get; set; }

        [ImportConflictResolution(ConflictResolutionType.Update)]
        public virtual ICollection<IndmAttachment> IndmDocuments { get; set; } = new List<IndmAttachment>();

        public ICollection<NavigationRule> GetChildItems() => new NavigationRule[]
        {
            new NavigationRule(typeof(IndmAttachment), "IndmConfirmationCostId", true)
        };

        /// <summary>
        /// Three rules over two keys: IndmConfirmationObjectId for the confirmation object, and
        /// IndmConfirmationResourceAllocationId shared by the project and service allocation types.
        /// </summary>
        public ICollection<NavigationRule> GetParent() => new NavigationRule[]
        {
            new NavigationRule(typeof(IndmConfirmationObject), "IndmConfirmationObjectId", typeof(IndmConfirmationCost), true),
            
            // From Project Confirmation
            new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), "IndmConfirmationResourceAllocationId", typeof(IndmConfirmationCost), true),
            
            // From Service Confirmation
            new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), "IndmConfirmationResourceAllocationId", typeof(IndmConfirmationCost), true)
        };
    }
}
