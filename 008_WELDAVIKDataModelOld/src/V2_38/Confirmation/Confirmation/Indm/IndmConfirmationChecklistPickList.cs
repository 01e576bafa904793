/*
 * Models one selectable value in a checklist item's pick list. It does not derive from
 * GedmResource, so it declares its own id, version, timestamps, deleted flag, global id and client
 * id fields, with explicit JSON names for the bookkeeping ones. It has no child rules and one
 * parent rule back to IndmConfirmationChecklistItem.
 */
using System;
using System.Collections.Generic;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_38.Confirmation.Confirmation.Indm
{
    /// <summary>
    /// 工事確認工程チェックリスト項目ピックリスト
    /// </summary>
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IndmConfirmationChecklistPickList : IExportReference, INavigationRules, IDataIdentifier, IData
    {
        /// <summary>
        /// Only GedmGlobalId, the sort position and the value get defaults. Id, Version, the
        /// timestamps and the client id strings start null.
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
        /// JsonProperty serializes these bookkeeping fields under lowercase names instead of the C#
        /// property names.
        /// </summary>
        [JsonProperty("id")]
        [NavigationIgnore]
        [ExportIgnore]
        public string? Id { get; set; }

        /// <summary>
        /// A nullable byte array that stays null for a new instance.
        /// </summary>
        [JsonProperty("version")]
        [ExportIgnore]
        [CompareIgnore]
        [NavigationIgnore]
        public byte[]? Version { get; set; }

        [JsonProperty("createdAt")]
        [ExportIgnore]
        [CompareIgnore]
        [NavigationIgnore]
        public DateTimeOffset? CreatedAt { get; set; }

        [JsonProperty("updatedAt")]
        [ExportIgnore]
        [CompareIgnore]

        public DateTimeOffset? UpdatedAt { get; set; }

        [JsonProperty("deleted")]
        [ExportIgnore]

        public bool Deleted { get; set; }

        [Relationship(nameof(IndmConfirmationChecklistItem), nameof(IndmConfirmationChecklistItem.IndmPicklistItems))]
        [CompareIgnore]
        [ExportIgnore]
        public string? IndmConfirmationChecklistItemId { get; set; }

        [NavigationIgnore]
        [CompareIgnore]
        [ExportIgnore]
        [JsonIgnore]
        public IndmConfirmationChecklistItem? IndmConfirmationChecklistItem { get; set; }

        /// <summary>
        /// Returns null rather than an empty collection, so callers walking navigation rules must
        /// treat null as no children.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return null;
        }

        /// <summary>
        /// Returns a single rule: the parent checklist item is found through
        /// IndmConfirmationChecklistItemId.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            return new NavigationRule[]
            {
                new NavigationRule(
                    typeof(IndmConfirmationChecklistItem),
                    nameof(IndmConfirmationChecklistPickList.IndmConfirmationChecklistItemId),
                    typeof(IndmConfirmationChecklistPickList))
            };
        }

        public bool IndmInValidRecord { get; set; }
        /// <summary>
        /// Client and tenant ids for the external and internal sides. The constructor does not set
        /// them, so they start null.
        /// </summary>
        public string GedmClientIdExternal { get; set; }
        public string GedmClientTenantIdExternal { get; set; }
        public string GedmClientIdInternal { get; set; }
        public string GedmClientTenantIdInternal { get; set; }
    }
}
