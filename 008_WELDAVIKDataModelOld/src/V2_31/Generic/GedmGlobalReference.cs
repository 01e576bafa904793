using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using Newtonsoft.Json;
using System;

namespace WELDAVIK.DataModel.Old.V2_31.Generic
{
    /// <summary>
    /// Reference to an object by entity type and global id. The global id is excluded from JSON.
    /// </summary>
    [Schema("Gedm")]
    public class GedmGlobalReference : IData
    {
        public GedmGlobalReference()
        {
            // Both strings start empty, not null.
            GedmEntityType = string.Empty;
            GedmGlobalId = string.Empty;
        }

        #region Dotnet Generic Properties
        [NavigationIgnore]
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// Version and the timestamps below are left out of export, comparison and navigation, so a
        /// change to them alone never counts as a difference.
        /// </summary>
        [ExportIgnore(ignore: true), CompareIgnore, NavigationIgnore]
        public byte[] Version { get; set; }

        [ExportIgnore(ignore: true), CompareIgnore, NavigationIgnore]
        public DateTimeOffset? CreatedAt { get; set; }

        [ExportIgnore(ignore: true), CompareIgnore, NavigationIgnore]
        public DateTimeOffset? UpdatedAt { get; set; }

        /// <summary>
        /// Deleted is excluded from export but still counts in comparison.
        /// </summary>
        [ExportIgnore(ignore: true)]
        public bool Deleted { get; set; }
        #endregion

        #region Gedm Generic Properties
        /// <summary>
        /// The gedm entity type
        /// <span class="property-guid" hidden="hidden">9069FD74824C444CB96DA0A405FDD23C</span>
        /// <span class="property-definition-required">false</span>
        /// <span class="property-def-time" hidden="hidden">12/09/2017 10:06:04</span>
        /// <span class="property-description" hidden="hidden">Type of Object in GEDM</span>
        /// </summary>
        public string GedmEntityType { get; set; }

        /// <summary>
        /// The gedm global identifier
        /// <span class="property-guid" hidden="hidden">0BDE7402D7CA4CC2A7837BC32B848CE3</span>
        /// <span class="property-definition-required">false</span>
        /// <span class="property-def-time" hidden="hidden">03/05/2017 10:58:25</span>
        /// <span class="property-description" hidden="hidden">Unique identification number for objects in the ERP system.</span>
        /// </summary>
        [JsonIgnore]
        public string GedmGlobalId { get; set; }

        #endregion
    }

}
