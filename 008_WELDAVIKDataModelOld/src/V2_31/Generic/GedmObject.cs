using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Data;
using WELDAVIK.DataModel.Domain.Interfaces;
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Old.V2_31.Generic
{
    /// <summary>
    /// Root of every entity. It holds the common id, version and soft-delete fields, plus the Gedm
    /// identity fields. GedmGlobalId is never serialised to JSON, and the enums are written as
    /// names.
    /// </summary>
    public abstract class GedmObject : IGedmObject
    {
        protected GedmObject()
        {
	        // Assigning 0 selects the enum member whose value is zero. The enum is serialised as
	        // its name through StringEnumConverter.
	        GedmAssociationType     = 0;
            GedmEntityType     = string.Empty;
            GedmLocalId        = string.Empty;
            GedmName           = string.Empty;
            // The default operation is the zero member of GedmDataOperationKind.
            GedmOperation      = 0;
            GedmPassiveStatus  = string.Empty;
            // GedmAttributeClass and GedmObjectRole get no initial value and stay null until they
            // are set.
            GedmSequenceNumberInternal = string.Empty;
        }

        #region Dotnet Generic Properties
        /// <summary>
        /// Serialised as "id", and navigation skips it.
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
        /// Deleted is excluded from export only, so a soft delete still counts as a change when
        /// records are compared.
        /// </summary>
        [ExportIgnore(ignore: true)]
        public bool Deleted { get; set; }
        #endregion

        #region Gedm Generic Properties

        /// <summary>
        /// The gedm association type
        /// <span class="property-guid" hidden="hidden">cc0cb980-5dd3-488d-b174-c1e14c88f9d9</span>
        /// <span class="property-definition-required">false</span>
        /// <span class="property-def-time" hidden="hidden">02/12/2017 16:03:43</span>
        /// <span class="property-description" hidden="hidden">Type of Association (Common.V1-Enums.GedmAssociationTypes.yaml)</span>
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public GedmAssociationType GedmAssociationType { get; set; }

        /// <summary>
        /// The gedm attribute class
        /// <span class="property-guid" hidden="hidden">b9dbb19f-c7ab-47ab-8b5a-065ed2f39433</span>
        /// <span class="property-definition-required">true</span>
        /// <span class="property-def-time" hidden="hidden">02/12/2017 16:12:34</span>
        /// <span class="property-description" hidden="hidden">ID of RefValue Look-Up (Addresses.V1-AttrivuteClass.yaml)</span>
        /// </summary>
        public string GedmAttributeClass { get; set; }

        /// <summary>
        /// The gedm entity type
        /// <span class="property-guid" hidden="hidden">D593FE350D4D4E44B935F601C283AB70</span>
        /// <span class="property-definition-required">true</span>
        /// <span class="property-def-time" hidden="hidden">12/09/2017 10:46:06</span>
        /// <span class="property-description" hidden="hidden">Type of Object in GEDM</span>
        /// </summary>
        public string GedmEntityType { get; set; }

        /// <summary>
        /// The gedm global identifier
        /// <span class="property-guid" hidden="hidden">51f6f204</span>
        /// <span class="property-definition-required">false</span>
        /// <span class="property-def-time" hidden="hidden">03/05/2017 10:58:25</span>
        /// <span class="property-description" hidden="hidden">Unique identification number for objects in the ERP system.</span>
        /// </summary>
        [JsonIgnore]
        public string GedmGlobalId { get; set; }

        /// <summary>
        /// The gedm local identifier
        /// <span class="property-guid" hidden="hidden">75a4e632</span>
        /// <span class="property-definition-required">false</span>
        /// <span class="property-def-time" hidden="hidden">03/04/2017 10:56:57</span>
        /// <span class="property-description" hidden="hidden">Leading identity (usually the global Id of the original BOD sender.</span>
        /// </summary>
        public string GedmLocalId { get; set; }

        /// <summary>
        /// The gedm name
        /// <span class="property-guid" hidden="hidden">7fc3d7c1</span>
        /// <span class="property-definition-required">false</span>
        /// <span class="property-def-time" hidden="hidden">15/04/2017 11:48:51</span>
        /// <span class="property-description" hidden="hidden">Normally there is an identical Text-Tag in the BOD.</span>
        /// </summary>
        public string GedmName { get; set; }

        /// <summary>
        /// The gedm object role
        /// <span class="property-guid" hidden="hidden">4A115B94A6B9442FBE3E59AC01ACF534</span>
        /// <span class="property-definition-required">false</span>
        /// <span class="property-def-time" hidden="hidden">12/09/2017 10:45:05</span>
        /// <span class="property-description" hidden="hidden">Unique Indikator for a business role of the object (Application/Resource/Product/Order). (from Common.V1-Enums.GedmProcessObjectRoles.yaml)</span>
        /// </summary>
        public string GedmObjectRole { get; set; }

        /// <summary>
        /// The gedm operation
        /// <span class="property-guid" hidden="hidden">82793628bf0c4404aa8698c52f4bc62e</span>
        /// <span class="property-definition-required">false</span>
        /// <span class="property-def-time" hidden="hidden">12/09/2017 07:48:44</span>
        /// <span class="property-description" hidden="hidden">The gedm data operation kind</span>
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public GedmDataOperationKind GedmOperation { get; set; }

        /// <summary>
        /// The gedm passive status
        /// <span class="property-guid" hidden="hidden">8B3E79F8F4B24FA48118720229FDF317</span>
        /// <span class="property-definition-required">false</span>
        /// <span class="property-def-time" hidden="hidden">12/09/2017 10:46:06</span>
        /// <span class="property-description" hidden="hidden">GEDM data type for check the License of a process or a resource (from Addresses.V1-CommercialIntegration.Isdm.V1-GEDM.RefValue.yaml)</span>
        /// </summary>
        public string GedmPassiveStatus { get; set; }

        /// <summary>
        /// The gedm sequence number internal
        /// <span class="property-guid" hidden="hidden">6E8EC7C6DA9F4B57ACA0BB6B0A79E80A</span>
        /// <span class="property-definition-required">false</span>
        /// <span class="property-def-time" hidden="hidden">12/09/2017 10:46:06</span>
        /// <span class="property-description" hidden="hidden">ublisher internal sequence number.</span>
        /// </summary>
        public string GedmSequenceNumberInternal { get; set; }
        #endregion

        public bool IndmInValidRecord { get; set; }
        public string GedmClientIdExternal { get; set; }
        public string GedmClientTenantIdExternal { get; set; }
        public string GedmClientIdInternal { get; set; }
        public string GedmClientTenantIdInternal { get; set; }
    }
}
