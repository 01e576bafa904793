using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using Newtonsoft.Json;
using System;

namespace WELDAVIK.DataModel.Old.V2_31.Generic
{
    /// <summary>
    /// A local reference marked Single, which pairs a local id with a global id and entity type.
    /// Every string starts empty, not null.
    /// </summary>
    [Schema("Gedm")]
    [Single]
    public class GedmLocalReference : ILocalReference, IDataIdentifier
    {
        public GedmLocalReference()
        {
            GedmEntityType = string.Empty;
            GedmGlobalId   = string.Empty;
            GedmLocalId    = string.Empty;
        }

        #region Dotnet Generic Properties
        /// <summary>
        /// Id is serialised under the lower-case name "id", and navigation ignores it.
        /// </summary>
        [NavigationIgnore, JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// Version and the timestamps are excluded from export, comparison and navigation, the same
        /// as in the other base records.
        /// </summary>
        [ExportIgnore(ignore: true), CompareIgnore, NavigationIgnore]
        public byte[] Version { get; set; }

        [ExportIgnore(ignore: true), CompareIgnore, NavigationIgnore]
        public DateTimeOffset? CreatedAt { get; set; }

        [ExportIgnore(ignore: true), CompareIgnore, NavigationIgnore]
        public DateTimeOffset? UpdatedAt { get; set; }
        /// <summary>
        /// Deleted is excluded from export only.
        /// </summary>
        [ExportIgnore(ignore: true)]
        public bool Deleted { get; set; }
        #endregion

        #region Gedm Generic Properties

        /// <summary>
        /// The gedm local identifier
        /// <span class="property-guid" hidden="hidden">E0C649B5AFCC4272B7einModule2DAA59514352</span>
        /// <span class="property-definition-required">false</span>
        /// <span class="property-def-time" hidden="hidden">12/09/2017 10:39:22</span>
        /// <span class="property-description" hidden="hidden">Leading identity (usually the global Id of the original BOD sender.</span>
        /// </summary>
        public string GedmLocalId { get; set; }

        /// <summary>
        /// The gedm entity type
        /// <span class="property-guid" hidden="hidden">C05DD7CC98AC4F3DA78B4E50DCB3C693</span>
        /// <span class="property-definition-required">false</span>
        /// <span class="property-def-time" hidden="hidden">12/09/2017 10:39:22</span>
        /// <span class="property-description" hidden="hidden">Type of Object in GEDM.</span>
        /// </summary>
        public string GedmEntityType { get; set; }

        /// <summary>
        /// The gedm global identifier
        /// <span class="property-guid" hidden="hidden">FE6A098354EC41B9886876B2F18CD0FD</span>
        /// <span class="property-definition-required">true</span>
        /// <span class="property-def-time" hidden="hidden">18/03/2017 15:16:35</span>
        /// <span class="property-description" hidden="hidden">Unique identification number for objects in the ERP system. For messages from the Local System this property should be empty</span>
        /// </summary>
        [JsonIgnore]
        public string GedmGlobalId { get; set; }
        #endregion
    }
}
