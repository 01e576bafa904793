/*
 * Holds one selectable value of a checklist point, with its sort position and the owning point's
 * id. It implements IData directly instead of deriving from a shared base. It therefore declares
 * its own Id, Version, CreatedAt, UpdatedAt and Deleted, written to JSON under the lowercase names
 * given by JsonProperty. GetParent returns one rule back to IndmConfirmationChecklistItem through
 * IndmConfirmationChecklistItemId. GetChildItems returns null rather than an empty collection, so
 * callers must check for null.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using Newtonsoft.Json;
using System;

namespace WELDAVIK.DataModel.Old.V2_35.Confirmation.Confirmation.Indm
{
    /// <summary>
    /// Запись справочника вариантов выбора для настраиваемого списка.
    /// </summary>
    [CreateUpdateAttribute]
    [Schema("Confirmation")]
    public class IndmConfirmationChecklistPickList : IData, IExportReference, INavigationRules
    {
        /// <summary>
        /// Only GedmGlobalId, position and value get defaults; Id, Version and both timestamps stay
        /// null.
        /// </summary>
        public IndmConfirmationChecklistPickList()
        {
            // GedmGlobalId is marked JsonIgnore, so deserialization never sets it, and an instance
            // read from JSON keeps this empty string.
            GedmGlobalId = string.Empty;
            // A new option sits at position 0, tying with any other option that is not given a
            // sequence.
            IndmSortSequence = 0;
            // The option value starts as an empty string instead of null.
            IndmValue = string.Empty;
        }
        /// <summary>
        /// Последовательность варианта в списке.
        /// </summary>
        public int IndmSortSequence { get; set; }

        /// <summary>
        /// Значение варианта.
        /// </summary>
        public string IndmValue { get; set; }

        /// <summary>
        /// Уникальный Глобальный идентификатор.
        /// </summary>
        [JsonIgnore]
        public string GedmGlobalId { get; set; }

        /// <inheritdoc />
        [NavigationIgnore(true)]
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <inheritdoc />
        [ExportIgnore(true)]
        [CompareIgnore]
        [NavigationIgnore(true)]
        [JsonProperty("version")]
        public byte[] Version { get; set; }

        /// <inheritdoc />
        [ExportIgnore(true)]
        [CompareIgnore]
        [NavigationIgnore(true)]
        [JsonProperty("createdAt")]
        public DateTimeOffset? CreatedAt { get; set; }

        /// <inheritdoc />
        [ExportIgnore(true)]
        [CompareIgnore]
        [JsonProperty("updatedAt")]
        public DateTimeOffset? UpdatedAt { get; set; }

        /// <inheritdoc />
        [ExportIgnore(true)]
        [JsonProperty("deleted")]
        public bool Deleted { get; set; }

        /// <summary>
        /// Пункт настраиваемого списка.
        /// </summary>
        [Relationship(nameof(IndmConfirmationChecklistItem), nameof(IndmConfirmationChecklistItem.IndmPicklistItems))]
        [ExportIgnore(true)]
        [CompareIgnore]
        public string IndmConfirmationChecklistItemId { get; set; }

        /// <summary>
        /// Пункт настраиваемого списка.
        /// </summary>
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationChecklistItem IndmConfirmationChecklistItem { get; set; }

        /// <inheritdoc />
        public System.Collections.Generic.ICollection<NavigationRule> GetChildItems()
            => null;

        /// <inheritdoc />
        public System.Collections.Generic.ICollection<NavigationRule> GetParent()
            => new[]
            {
                new NavigationRule(typeof(IndmConfirmationChecklistItem), nameof(IndmConfirmationChecklistItemId), typeof(IndmConfirmationChecklistPickList), true),
            };

        /// <summary>
        /// These five properties carry no attributes, so Newtonsoft writes them under their own
        /// property names. The flag starts false and the four client ids start null until assigned.
        /// </summary>
        public bool IndmInValidRecord { get; set; }
        public string GedmClientIdExternal { get; set; }
        public string GedmClientTenantIdExternal { get; set; }
        public string GedmClientIdInternal { get; set; }
        public string GedmClientTenantIdInternal { get; set; }
    }
}
