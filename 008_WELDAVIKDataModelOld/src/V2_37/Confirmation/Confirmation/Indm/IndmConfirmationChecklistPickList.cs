using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Indm
{
    /// <summary>
    /// Selectable value for a checklist item. It implements IData directly instead of deriving from
    /// GedmResource, so it declares its own id, version, timestamps and deleted flag.
    /// </summary>
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IndmConfirmationChecklistPickList : IData, IExportReference, INavigationRules
    {
        /// <summary>
        /// Id and the timestamps are left unset. Only GedmGlobalId, the sort order and the value
        /// get defaults. IndmValue starts empty even though its documented minimum length is 1.
        /// </summary>
        public IndmConfirmationChecklistPickList()
        {
            GedmGlobalId = string.Empty;
            IndmSortSequence = 0;
            IndmValue = string.Empty;
        }

        /// <summary>
        /// Writable property for <see cref="int"/>.
        /// </summary>
        /// <remarks>
        /// Reference: NULL.
        /// </remarks>
        public int IndmSortSequence { get; set; }

        /// <summary>
        /// Writable property for <see cref="string"/>.
        /// </summary>
        /// <remarks>
        /// Reference: Minimum character length: 1. Maximum character length: 255.
        /// </remarks>
        public string IndmValue { get; set; }

        /// <summary>
        /// This is like a foreign key to the JSON file. You can find the object to which this data belongs in the file 'jsonfiles/GedmResource.json'.
        /// </summary>
        [JsonIgnore]
        public string GedmGlobalId { get; set; }

        /// <summary>
        /// This is the GUID of the data.
        /// </summary>
        [NavigationIgnore(true)]
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// This is a value based on <see cref="DateTime.Ticks"/>.
        /// </summary>
        /// <remarks>
        /// This value will be ignores when you start a synchronization.
        /// </remarks>
        [ExportIgnore(true)]
        [CompareIgnore]
        [NavigationIgnore(true)]
        [JsonProperty("version")]
        public byte[] Version { get; set; }

        /// <remarks>
        /// This value will be ignores when you start a synchronization.
        /// </remarks>
        [ExportIgnore(true)]
        [CompareIgnore]
        [NavigationIgnore(true)]
        [JsonProperty("createdAt")]
        public DateTimeOffset? CreatedAt { get; set; }

        /// <remarks>
        /// This value will be ignores when you start a synchronization.
        /// </remarks>
        [ExportIgnore(true)]
        [CompareIgnore]
        [JsonProperty("updatedAt")]
        public DateTimeOffset? UpdatedAt { get; set; }

        /// <remarks>
        /// This value will be ignores when you start a synchronization.
        /// </remarks>
        [ExportIgnore(true)]
        [JsonProperty("deleted")]
        public bool Deleted { get; set; }

        /// <summary>
        /// Writable property for <see cref="IndmConfirmationChecklistItemId"/>.
        /// </summary>
        [Relationship(nameof(IndmConfirmationChecklistItem), "IndmPicklistItems")]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmConfirmationChecklistItemId { get; set; }

        /// <summary>
        /// Writable property for <see cref="IndmConfirmationChecklistItem"/>.
        /// </summary>
        /// <remarks>
        /// Reference: NULL.
        /// </remarks>
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationChecklistItem IndmConfirmationChecklistItem { get; set; }

        #region Interface Implementations

        #region INavigatinRules
        /// <summary>
        /// A pick-list value has no children. Callers of GetChildItems get null here, not an empty
        /// collection, so they must check for null.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return null;
        }

        /// <summary>
        /// The single parent is the checklist item named by IndmConfirmationChecklistItemId.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            return new NavigationRule[]
             {
                new NavigationRule(typeof(IndmConfirmationChecklistItem), nameof(IndmConfirmationChecklistItemId), typeof(IndmConfirmationChecklistPickList), true),
             };
        }


        #endregion

        #endregion

        public bool IndmInValidRecord { get; set; }
        public string GedmClientIdExternal { get; set; }
        public string GedmClientTenantIdExternal { get; set; }
        public string GedmClientIdInternal { get; set; }
        public string GedmClientTenantIdInternal { get; set; }
    }

}
