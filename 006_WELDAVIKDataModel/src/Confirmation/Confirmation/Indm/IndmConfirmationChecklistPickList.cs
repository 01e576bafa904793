/*
 * Holds one selectable value of a checklist item's pick list, ordered by IndmSortSequence, and
 * tells navigation that its only parent is an IndmConfirmationChecklistItem reached through
 * IndmConfirmationChecklistItemId. It does not derive from GedmResource like the other
 * confirmation types here. Instead it declares its own id, version, timestamps and deleted flag,
 * with lower-camel JSON names.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Enums.Confirmation;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Confirmation.Confirmation.Indm
{
    [Schema(Schemas.Confirmation)]
    [CreateUpdate]
    public class IndmConfirmationChecklistPickList : IExportReference, INavigationRules, IDataIdentifier, IData
    {
        /// <summary>
        /// Gives the global id and value non-null defaults, while Id, Version and both timestamps
        /// stay null until something sets them.
        /// </summary>
        public IndmConfirmationChecklistPickList()
        {
            GedmGlobalId = string.Empty;
            IndmSortSequence = 0;
            IndmValue = string.Empty;
        }

        public int IndmSortSequence { get; set; }
        public string IndmValue { get; set; }

        [JsonProperty("id"), NavigationIgnore(true), ExportIgnore(true)]
        public string Id { get; set; }
        public string GedmGlobalId { get; set; }

        /// <summary>
        /// Version is the only byte array here, and it is left out of comparison, export and
        /// navigation alike.
        /// </summary>
        [JsonProperty("version"), CompareIgnore, ExportIgnore(true)]
        [NavigationIgnore(true)]
        public byte[] Version { get; set; }

        [JsonProperty("createdAt"), CompareIgnore, ExportIgnore(true)]
        [NavigationIgnore(true)]
        public System.DateTimeOffset? CreatedAt { get; set; }
        
        /// <summary>
        /// Unlike CreatedAt, UpdatedAt carries no NavigationIgnore marker.
        /// </summary>
        [JsonProperty("updatedAt"), CompareIgnore, ExportIgnore(true)]
        public System.DateTimeOffset? UpdatedAt { get; set; }
        
        [JsonProperty("deleted"), ExportIgnore(true)]
        public bool Deleted { get; set; }

        /// <summary>
        /// The Relationship names the parent type and its collection "IndmPicklistItems", and
        /// GetParent uses this same key name.
        /// </summary>
        [Relationship(nameof(IndmConfirmationChecklistItem), "IndmPicklistItems"), CompareIgnore, ExportIgnore(true)]
        public string IndmConfirmationChecklistItemId { get; set; }
        [NavigationIgnore(true), CompareIgnore, ExportIgnore(true), JsonIgnore]
        public IndmConfirmationChecklistItem IndmConfirmationChecklistItem { get; set; }
        
        /// <summary>
        /// Returns null, not an empty collection, so callers asking for children receive null.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return null;
        }

        public ICollection<NavigationRule> GetParent()
        {
            return new[]
            {
                new NavigationRule(typeof(IndmConfirmationChecklistItem),
                    "IndmConfirmationChecklistItemId",
                    typeof(IndmConfirmationChecklistPickList), true),
            };
        }

        public bool IndmInValidRecord { get; set; }
        public string GedmClientIdExternal { get; set; }
        public string GedmClientTenantIdExternal { get; set; }
        public string GedmClientIdInternal { get; set; }
        public string GedmClientTenantIdInternal { get; set; }
    }
}
