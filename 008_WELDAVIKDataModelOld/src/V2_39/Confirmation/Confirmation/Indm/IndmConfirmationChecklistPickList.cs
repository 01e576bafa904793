/*
 * Represents one selectable value in a checklist item's pick list, made of a sort position and a
 * text value. Unlike the other confirmation types here it does not derive from GedmResource and
 * declares its own identity, version, timestamp, deleted and client fields, with several of them
 * serialised under lower-case JSON names. GetParent ties it to IndmConfirmationChecklistItem
 * through IndmConfirmationChecklistItemId, and it declares no children.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_39.Confirmation.Confirmation.Indm
{
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IndmConfirmationChecklistPickList : IExportReference, INavigationRules, IDataIdentifier
    {
        /// <summary>
        /// Only the strings and the sort position get defaults; Id, Version and both timestamps
        /// stay null, and Deleted stays false.
        /// </summary>
        public IndmConfirmationChecklistPickList()
        {
            GedmGlobalId = string.Empty;
            IndmSortSequence = 0;
            IndmValue = string.Empty;
        }

        public int IndmSortSequence { get; set; }
        public string IndmValue { get; set; }
        public string GedmGlobalId { get; set; }

        /// <summary>
        /// JsonProperty serialises this as "id" instead of "Id"; the next three properties are
        /// renamed the same way.
        /// </summary>
        [ExportIgnore]
        [JsonProperty("id")]
        [NavigationIgnore(true)]
        public string Id { get; set; }

        /// <summary>
        /// The version is carried as a byte array, and CompareIgnore is applied to it as to the
        /// timestamps.
        /// </summary>
        [ExportIgnore]
        [CompareIgnore]
        [NavigationIgnore(true)]
        [JsonProperty("version")]
        public byte[] Version { get; set; }

        [ExportIgnore]
        [CompareIgnore]
        [NavigationIgnore(true)]
        [JsonProperty("createdAt")]
        public DateTimeOffset? CreatedAt { get; set; }

        [ExportIgnore]
        [CompareIgnore]
        [JsonProperty("updatedAt")]
        public DateTimeOffset? UpdatedAt { get; set; }

        [ExportIgnore]
        [JsonProperty("deleted")]
        public bool Deleted { get; set; }
        
        /// <summary>
        /// The foreign key the Relationship attribute pairs with the checklist item's
        /// IndmPicklistItems collection.
        /// </summary>
        [ExportIgnore]
        [CompareIgnore]
        [Relationship("IndmConfirmationChecklistItem", "IndmPicklistItems")]
        public string IndmConfirmationChecklistItemId { get; set; }

        [JsonIgnore]
        [ExportIgnore]
        [CompareIgnore]
        [NavigationIgnore(true)]
        public IndmConfirmationChecklistItem IndmConfirmationChecklistItem { get; set; }

        /// <summary>
        /// Returns null rather than an empty collection, so any code that walks children must
        /// handle null.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems() => null;

        public ICollection<NavigationRule> GetParent() => new NavigationRule[]
        {
            new NavigationRule(typeof(IndmConfirmationChecklistItem), "IndmConfirmationChecklistItemId", typeof(IndmConfirmationChecklistPickList), true)
        };

        /// <summary>
        /// Plain flags and client identifiers with no serialisation attributes, so they keep their
        /// C# names in JSON.
        /// </summary>
        public bool IndmInValidRecord { get; set; }
        public string GedmClientIdExternal { get; set; }
        public string GedmClientTenantIdExternal { get; set; }
        public string GedmClientIdInternal { get; set; }
        public string GedmClientTenantIdInternal { get; set; }
    }
}
