/*
 * Holds one selectable value of a checklist item's pick list, ordered by IndmSortSequence. It
 * implements IData directly instead of deriving from GedmResource, so it declares its own id,
 * version, timestamps and deleted flag, serialized under lower-case JSON names. Navigation runs
 * one way: it has no children, and its only parent is the checklist item named by
 * IndmConfirmationChecklistItemId.
 */
using System;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_34.Confirmation.Confirmation.Indm
{
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IndmConfirmationChecklistPickList : IData, IExportReference, INavigationRules
    {
        public IndmConfirmationChecklistPickList()
        {
            this.GedmGlobalId = string.Empty;
            this.IndmSortSequence = 0;
            this.IndmValue = string.Empty;
        }

        public int IndmSortSequence { get; set; }

        public string IndmValue { get; set; }
        /// <summary>
        /// JsonIgnore excludes this from JSON in both directions, so it holds only what code sets.
        /// The constructor starts it as an empty string.
        /// </summary>
        [JsonIgnore]
        public string GedmGlobalId { get; set; }

        [NavigationIgnore]
        [JsonProperty("id")]
        public string Id { get; set; }

        [CompareIgnore]
        [NavigationIgnore]
        [JsonProperty("version")]
        [ExportIgnore(true)]
        public byte[] Version { get; set; }

        [CompareIgnore]
        [JsonProperty("createdAt")]
        [NavigationIgnore]
        [ExportIgnore(true)]
        public DateTimeOffset? CreatedAt { get; set; }

        [CompareIgnore]
        [JsonProperty("updatedAt")]
        [NavigationIgnore]
        [ExportIgnore(true)]
        public DateTimeOffset? UpdatedAt { get; set; }

        [JsonProperty("deleted")]
        [ExportIgnore(true)]
        public bool Deleted { get; set; }
        [Relationship(nameof(IndmConfirmationChecklistItem), nameof(IndmConfirmationChecklistItem.IndmPicklistItems))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmConfirmationChecklistItemId { get; set; }
        [NavigationIgnore]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationChecklistItem IndmConfirmationChecklistItem { get; set; }

        /// <summary>
        /// Returns null rather than an empty array, so any caller that enumerates the result must
        /// check for null first.
        /// </summary>
        public System.Collections.Generic.ICollection<NavigationRule> GetChildItems()
        {
            return null;
        }

        public System.Collections.Generic.ICollection<NavigationRule> GetParent()
        {
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IndmConfirmationChecklistItem), nameof(IndmConfirmationChecklistItemId), typeof(IndmConfirmationChecklistPickList))
            };
        }

        /// <summary>
        /// These flag and client id properties carry no attributes and the constructor does not set
        /// them, so the strings start null and the flag starts false.
        /// </summary>
        public bool IndmInValidRecord { get; set; }
        public string GedmClientIdExternal { get; set; }
        public string GedmClientTenantIdExternal { get; set; }
        public string GedmClientIdInternal { get; set; }
        public string GedmClientTenantIdInternal { get; set; }
    }
}
