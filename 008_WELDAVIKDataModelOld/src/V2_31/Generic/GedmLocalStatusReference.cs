using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using Newtonsoft.Json;
using System;

namespace WELDAVIK.DataModel.Old.V2_31.Generic
{
    /// <summary>
    /// Local reference with an added status type. Every string starts empty, not null.
    /// </summary>
    [Schema("Gedm")]
    [Single]
    public class GedmLocalStatusReference : ILocalReference, IDataIdentifier
    {
        public GedmLocalStatusReference()
        {
            GedmEntityType = string.Empty;
            GedmLocalId    = string.Empty;
            GedmGlobalId   = string.Empty;
            GedmStatusType = string.Empty;
        }

        #region Dotnet Generic Properties
        /// <summary>
        /// Serialised as "id" and not followed during navigation.
        /// </summary>
        [NavigationIgnore, JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// Version and the timestamps are excluded from export, comparison and navigation.
        /// </summary>
        [ExportIgnore(ignore: true), CompareIgnore, NavigationIgnore]
        public byte[] Version { get; set; }

        [ExportIgnore(ignore: true), CompareIgnore, NavigationIgnore]
        public DateTimeOffset? CreatedAt { get; set; }

        [ExportIgnore(ignore: true), CompareIgnore, NavigationIgnore]
        public DateTimeOffset? UpdatedAt { get; set; }
        /// <summary>
        /// Deleted is excluded from export but is compared.
        /// </summary>
        [ExportIgnore(ignore: true)]
        public bool Deleted { get; set; }
        #endregion

        #region Gedm Generic Properties

        /// <summary>
        /// The gedm local identifier
        /// <span class="property-guid" hidden="hidden">B3B4249BC7FB4C35A2EC0D8D820BD363</span>
        /// <span class="property-definition-required">false</span>
        /// <span class="property-def-time" hidden="hidden">12/09/2017 10:40:09</span>
        /// <span class="property-description" hidden="hidden">Leading identity (usually the global Id of the original BOD sender.</span>
        /// </summary>
        public string GedmLocalId { get; set; }

        /// <summary>
        /// The gedm entity type
        /// <span class="property-guid" hidden="hidden">8878F8A4030F4B18ACD441288A52B6F3</span>
        /// <span class="property-definition-required">false</span>
        /// <span class="property-def-time" hidden="hidden">12/09/2017 10:40:09</span>
        /// <span class="property-description" hidden="hidden">Type of Object in GEDM.</span>
        /// </summary>
        public string GedmEntityType { get; set; }

        /// <summary>
        /// The gedm global identifier
        /// <span class="property-guid" hidden="hidden">AC5470F023364F73841E54296A3F1586</span>
        /// <span class="property-definition-required">true</span>
        /// <span class="property-def-time" hidden="hidden">12/09/2017 10:40:09</span>
        /// <span class="property-description" hidden="hidden">Unique identification number for objects in the ERP system. For messages from the Local System this property should be the same as the AccountingEventIdentifier.</span>
        /// </summary>
        [JsonIgnore]
        public string GedmGlobalId { get; set; }

        /// <summary>
        /// The gedm status type
        /// <span class="property-guid" hidden="hidden">ED21A0EC71F44D2294CBE3208395381A</span>
        /// <span class="property-definition-required">false</span>
        /// <span class="property-def-time" hidden="hidden">12/09/2017 11:18:26</span>
        /// <span class="property-description" hidden="hidden">GEDM data type for check the License of a process or a resource the status (Restriction name.</span>
        /// </summary>
        public string GedmStatusType { get; set; }
        #endregion
    }
}
