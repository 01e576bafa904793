/*
 * Holds one selectable value of a checklist item's pick list, ordered by IndmSortSequence. It
 * implements IData directly instead of deriving from GedmResource, so it declares its own id,
 * version, timestamps, deleted flag and client identifiers. Its only navigation link is upward to
 * IndmConfirmationChecklistItem through IndmConfirmationChecklistItemId.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_33.Confirmation.Confirmation.Indm
{
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IndmConfirmationChecklistPickList : IData, IExportReference, INavigationRules
    {
        public IndmConfirmationChecklistPickList()
        {
            GedmGlobalId = string.Empty;
            IndmSortSequence = 0;
            IndmValue = string.Empty;
        }

        public int IndmSortSequence { get; set; }

        public string IndmValue { get; set; }

        /// <summary>
        /// This is excluded from JSON. The constructor sets it to an empty string, while Id is left
        /// null.
        /// </summary>
        [JsonIgnore]
        public string GedmGlobalId { get; set; }

        /// <summary>
        /// This is serialized under the lowercase name "id", and the same lowercase naming applies
        /// to version, createdAt, updatedAt and deleted below.
        /// </summary>
        [NavigationIgnore(true)]
        [JsonProperty("id")]
        public string Id { get; set; }

        [ExportIgnore(true)]
        [CompareIgnore]
        [NavigationIgnore(true)]
        [JsonProperty("version")]
        public byte[] Version { get; set; }

        [ExportIgnore(true)]
        [CompareIgnore]
        [NavigationIgnore(true)]
        [JsonProperty("createdAt")]
        public DateTimeOffset? CreatedAt { get; set; }

        [ExportIgnore(true)]
        [CompareIgnore]
        [NavigationIgnore(true)]
        [JsonProperty("updatedAt")]
        public DateTimeOffset? UpdatedAt { get; set; }

        [ExportIgnore(true)]
        [JsonProperty("deleted")]
        public bool Deleted { get; set; }

        /// <summary>
        /// The Relationship attribute names the parent type and IndmPicklistItems, which matches
        /// the collection of that name on IndmConfirmationChecklistItem.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        [Relationship("IndmConfirmationChecklistItem", "IndmPicklistItems")]
        public string IndmConfirmationChecklistItemId { get; set; }

        [JsonIgnore]
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        public IndmConfirmationChecklistItem IndmConfirmationChecklistItem { get; set; }

        /// <summary>
        /// This returns null rather than an empty collection, so a caller walking child rules must
        /// check for null before iterating.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return null;
        }

        public ICollection<NavigationRule> GetParent()
        {
            return new[]
            {
                new NavigationRule(typeof(IndmConfirmationChecklistItem), "IndmConfirmationChecklistItemId", typeof(IndmConfirmationChecklistPickList), true),
            };
        }

        public bool IndmInValidRecord { get; set; }
        public string GedmClientIdExternal { get; set; }
        public string GedmClientTenantIdExternal { get; set; }
        public string GedmClientIdInternal { get; set; }
        public string GedmClientTenantIdInternal { get; set; }
    }
}
