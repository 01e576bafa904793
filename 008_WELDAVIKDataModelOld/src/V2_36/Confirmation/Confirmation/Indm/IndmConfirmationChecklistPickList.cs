/*
 * Represents one selectable value in a checklist item's pick list. It implements IData directly
 * rather than deriving from GedmResource, so it declares its own id, version, timestamps and
 * deleted flag with camel-case JSON names. It links upward only. IndmConfirmationChecklistItemId,
 * whose Relationship attribute targets the checklist item's IndmPicklistItems collection, is the
 * single parent rule returned by GetParent. GetChildItems returns null instead of an empty
 * collection, so callers walking the tree must handle null. GedmGlobalId is kept out of JSON.
 */
using System;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_36.Confirmation.Confirmation.Indm
{
    /// <summary>
    /// Pick-List-Item für Checklisten-Item
    /// </summary>
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IndmConfirmationChecklistPickList : IData, IExportReference, INavigationRules
    {
        /// <summary>
        /// New values start with an empty global id, an empty value and sort position 0. Id,
        /// Version, both timestamps and the parent id stay null until set.
        /// </summary>
        public IndmConfirmationChecklistPickList()
        {
            GedmGlobalId = string.Empty;
            IndmSortSequence = 0;
            IndmValue = string.Empty;
        }

        /// <summary>
        /// SORT_SEQUENCE.
        /// Gets or sets IndmSortSequence.
        /// </summary>
        public int IndmSortSequence { get; set; }

        /// <summary>
        ///  VALUE.
        /// Gets or sets IndmValue.
        /// </summary>
        public string IndmValue { get; set; }

        /// <summary>
        /// Gets or sets GedmGlobalId.
        /// </summary>
        [JsonIgnore]
        public string GedmGlobalId { get; set; }

        /// <summary>
        /// Gets or sets Id.
        /// </summary>
        [NavigationIgnore]
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets Version.
        /// </summary>
        [ExportIgnore, CompareIgnore, NavigationIgnore]
        [JsonProperty("version")]
        public byte[] Version { get; set; }

        /// <summary>
        /// Gets or sets CreatedAt.
        /// </summary>
        [ExportIgnore, CompareIgnore, NavigationIgnore]
        [JsonProperty("createdAt")]
        public DateTimeOffset? CreatedAt { get; set; }

        /// <summary>
        /// Gets or sets UpdatedAt.
        /// </summary>
        [ExportIgnore, CompareIgnore]
        [JsonProperty("updatedAt")]
        public DateTimeOffset? UpdatedAt { get; set; }

        /// <summary>
        /// Gets or sets Deleted.
        /// </summary>
        [ExportIgnore]
        [JsonProperty("deleted")]
        public bool Deleted { get; set; }

        /// <inheritdoc />
        [Relationship(nameof(IndmConfirmationChecklistItem), nameof(IndmConfirmationChecklistItem.IndmPicklistItems))]
        [CompareIgnore, ExportIgnore]
        public string IndmConfirmationChecklistItemId { get; set; }

        /// <inheritdoc />
        [NavigationIgnore]
        [CompareIgnore, ExportIgnore, JsonIgnore]
        public IndmConfirmationChecklistItem IndmConfirmationChecklistItem { get; set; }

        #region Interface implementation INavigationRules

        /// <inheritdoc />
        public System.Collections.Generic.ICollection<NavigationRule> GetChildItems() => null;

        /// <inheritdoc />
        public System.Collections.Generic.ICollection<NavigationRule> GetParent() => new[]
        {
            new NavigationRule(
                typeof(IndmConfirmationChecklistItem),
                nameof(IndmConfirmationChecklistItemId),
                typeof(IndmConfirmationChecklistPickList),
                true),
        };

        #endregion

        /// <summary>
        /// These flag and client id properties carry none of the ignore or JsonProperty attributes
        /// used on the members above, so they serialize under their own names. The constructor
        /// gives them no starting value, so the strings begin as null and the flag as false.
        /// </summary>
        public bool IndmInValidRecord { get; set; }
        public string GedmClientIdExternal { get; set; }
        public string GedmClientTenantIdExternal { get; set; }
        public string GedmClientIdInternal { get; set; }
        public string GedmClientTenantIdInternal { get; set; }
    }
}
