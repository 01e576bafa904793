/*
 * Holds one selectable value of a checklist item's pick list, with its own sort position. Unlike
 * the other confirmation types here, it implements IData directly. It therefore declares its own
 * metadata: an id, a version, two timestamps and a deleted flag, each written under a lowercase
 * JSON name. Its only parent is the checklist item named by IndmConfirmationChecklistItemId. The
 * Relationship attribute ties that key to the item's IndmPicklistItems collection.
 */
using System;
using System.Collections.Generic;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_31.Confirmation.Confirmation.Indm
{
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IndmConfirmationChecklistPickList : IData, IExportReference, INavigationRules
    {
        /// <summary>
        /// Id is not set here and starts null, while GedmGlobalId and IndmValue start as empty
        /// strings.
        /// </summary>
        public IndmConfirmationChecklistPickList()
        {
            GedmGlobalId = string.Empty;
            IndmSortSequence = 0;
            IndmValue = string.Empty;
        }

        public int IndmSortSequence { get; set; }
        public string IndmValue { get; set; }

        #region Metadata

        /// <summary>
        /// JsonIgnore means this value is neither written to nor read from the serialized form, so
        /// it does not travel with the JSON.
        /// </summary>
        [JsonIgnore]
        public string GedmGlobalId { get; set; }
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
        #endregion

        #region Parent

        [Relationship(nameof(IndmConfirmationChecklistItem), nameof(IndmConfirmationChecklistItem.IndmPicklistItems))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmConfirmationChecklistItemId { get; set; }

        [NavigationIgnore(true)]
        [JsonIgnore]
        [CompareIgnore]
        [ExportIgnore(true)]
        public IndmConfirmationChecklistItem IndmConfirmationChecklistItem { get; set; }

        #endregion Parent

        /// <summary>
        /// Pick-list values have no children, and this returns null rather than an empty array, so
        /// callers must check for null before iterating.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return null;
        }

        public ICollection<NavigationRule> GetParent()
        {
            return new[]
            {
                new NavigationRule(typeof(IndmConfirmationChecklistItem), nameof(IndmConfirmationChecklistItemId), typeof(IndmConfirmationChecklistPickList), true),
            };
        }

        /// <summary>
        /// These trailing fields get no attributes and no constructor defaults: the flag starts
        /// false and the strings start null.
        /// </summary>
        public bool IndmInValidRecord { get; set; }
        public string GedmClientIdExternal { get; set; }
        public string GedmClientTenantIdExternal { get; set; }
        public string GedmClientIdInternal { get; set; }
        public string GedmClientTenantIdInternal { get; set; }
    }
}
