/*
 * Holds one pick-list entry, a value with a sort position, that belongs to a checklist item. It
 * implements IData itself instead of inheriting GedmResource, so it declares its own id, version,
 * timestamps, deleted flag and client fields. GetParent points back to the checklist item through
 * IndmConfirmationChecklistItemId, while GetChildItems returns null.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_32.Confirmation.Confirmation.Indm
{
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IndmConfirmationChecklistPickList : IData, IExportReference, INavigationRules
    {
        public IndmConfirmationChecklistPickList()
        {
            // The constructor sets the id-like and value strings to empty and the sort position to
            // zero; Id and the client fields stay null.
            GedmGlobalId = string.Empty;
            IndmSortSequence = 0;
            IndmValue = string.Empty;
        }

        public int IndmSortSequence { get; set; }

        public string IndmValue { get; set; }

        /// <summary>
        /// JsonIgnore keeps this value in memory only; it is never read from or written to JSON.
        /// </summary>
        [JsonIgnore]
        public string GedmGlobalId { get; set; }

        //IData
        [NavigationIgnore(true)]
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// Written as "version" in JSON but skipped by export, comparison and navigation, like the
        /// two timestamps below.
        /// </summary>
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

        /// <summary>
        /// Unlike the version and timestamps, this flag keeps no CompareIgnore or NavigationIgnore,
        /// only ExportIgnore.
        /// </summary>
        [ExportIgnore(true)]
        [JsonProperty("deleted")]
        public bool Deleted { get; set; }

        #region references

        /// <summary>
        /// Names the checklist item's IndmPicklistItems list as the other side of this link.
        /// </summary>
        [Relationship(nameof(IndmConfirmationChecklistItem), nameof(IndmConfirmationChecklistItem.IndmPicklistItems))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmConfirmationChecklistItemId { get; set; }

        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationChecklistItem IndmConfirmationChecklistItem { get; set; }

        #endregion references

        public ICollection<NavigationRule> GetChildItems()
        {
            // Returns null, not an empty collection, so a caller that iterates the result must
            // check for null first.
            return null;
        }

        public ICollection<NavigationRule> GetParent()
        {
            return new[]
            {
                new NavigationRule(typeof(IndmConfirmationChecklistItem), nameof(IndmConfirmationChecklistItemId), typeof(IndmConfirmationChecklistPickList), true),
            };
        }

        public bool IndmInValidRecord { get; set; }
        public string GedmClientIdExternal { get; set; }
        public string GedmClientTenantIdExternal { get; set; }
        public string GedmClientIdInternal { get; set; }
        public string GedmClientTenantIdInternal { get; set; }
    }
}
