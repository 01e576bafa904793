/*
 * Holds one cost line of a confirmation: an amount, currency, base, type text, unit and a
 * whole-number factor. A cost can hang off a confirmation object through IndmConfirmationObjectId
 * or off a resource allocation through IndmConfirmationResourceAllocationId, and GetParent lists
 * both, with the allocation split into project and service types. The cost unit and the
 * configuration cost type are held as GedmLocalReference objects, each with a separate id string
 * that export and comparison skip. Attachments are its only navigation children.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_32.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_32.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Old.V2_32.Generic;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_32.Confirmation.Confirmation.Indm
{
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IndmConfirmationCost : GedmResource, IExportReference, INavigationRules
    {
        public virtual ICollection<IndmAttachment> IndmDocuments { get; set; } = new List<IndmAttachment>();

        public IndmConfirmationCost()
        {
            // The factor starts at 1 and the amount at zero; the text fields start empty rather
            // than null, while both references stay null.
            IndmActualCostFactor = 1;
            IndmCostBase = string.Empty;
            IndmCostCurrency = string.Empty;
            IndmCosts = decimal.Zero;
            IndmCostType = string.Empty;
            IndmNote = string.Empty;
        }

        /// <summary>
        /// An int, so a fractional factor such as 1.5 cannot be stored here.
        /// </summary>
        public int IndmActualCostFactor { get; set; }

        public GedmLocalReference IndmConfigurationCostType { get; set; }

        public string IndmCostBase { get; set; }

        public string IndmCostCurrency { get; set; }

        public string IndmCostType { get; set; }

        public GedmLocalReference IndmCostUnit { get; set; }

        /// <summary>
        /// Held as decimal, so an amount such as 12.35 keeps its exact cents.
        /// </summary>
        public decimal IndmCosts { get; set; }

        public string IndmNote { get; set; }

        #region references

        /// <summary>
        /// Names the allocation's IndmCosts collection as the other side of this link.
        /// </summary>
        [Relationship(nameof(IndmConfirmationResourceAllocation), nameof(IndmConfirmationResourceAllocation.IndmCosts))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmConfirmationResourceAllocationId { get; set; }

        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationResourceAllocation IndmConfirmationResourceAllocation { get; set; }

        /// <summary>
        /// Names IndmConfirmationObject.IndmCosts, the list declared on the object, so one cost can
        /// be reached from the object and from an allocation.
        /// </summary>
        [Relationship(nameof(IndmConfirmationObject), nameof(IndmConfirmationObject.IndmCosts))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmConfirmationObjectId { get; set; }

        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationObject IndmConfirmationObject { get; set; }

        /// <summary>
        /// Key for IndmCostUnit; unlike the parent ids it carries no Relationship attribute.
        /// </summary>
        [ExportIgnore(true)]
        [CompareIgnore]
        public string IndmCostUnitId { get; set; }

        /// <summary>
        /// Key for IndmConfigurationCostType, held apart from the reference object and skipped by
        /// export and comparison.
        /// </summary>
        [ExportIgnore(true)]
        [CompareIgnore]
        public string IndmConfigurationCostTypeId { get; set; }

        #endregion references

        public ICollection<NavigationRule> GetChildItems()
        {
            return new[]
            {
                new NavigationRule(typeof(IndmAttachment), nameof(IndmAttachment.IndmConfirmationCostId), true),
            };
        }

        /// <summary>
        /// Three rules: the object read through IndmConfirmationObjectId, then the project and
        /// service allocation types, both read through the same
        /// IndmConfirmationResourceAllocationId.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            return new[]
            {
                new NavigationRule(typeof(IndmConfirmationObject), nameof(IndmConfirmationObjectId), typeof(IndmConfirmationCost), true),
                new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), nameof(IndmConfirmationResourceAllocationId), typeof(IndmConfirmationCost), true),
                new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), nameof(IndmConfirmationResourceAllocationId), typeof(IndmConfirmationCost), true),
            };
        }
    }
}
