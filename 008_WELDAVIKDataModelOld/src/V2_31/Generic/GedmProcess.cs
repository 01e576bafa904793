using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using System;

namespace WELDAVIK.DataModel.Old.V2_31.Generic
{
    /// <summary>
    /// Abstract process root that carries the message-level fields. It implements IPartialMessage
    /// through GedmPartialMessage.
    /// </summary>
    [Schema("Gedm")]
    [MultiRoot]
    public abstract class GedmProcess : GedmObject, IPartialMessage
    {
        /// <summary>
        /// Only some strings are set to empty. GedmHost, the event and process ids, the licence
        /// fields, GedmLogicalTenant, GedmOrganisationUnit, GedmStatusType and GedmTenant stay null
        /// until assigned.
        /// </summary>
        protected GedmProcess()
        {
            // Empty strings, not null, for the status, language and tenant-related fields that are
            // always present.
            GedmActiveStatus     = string.Empty;
            GedmLanguage         = string.Empty;
            GedmMandant          = string.Empty;
            // False, meaning a complete message. True is reserved for messages that carry only
            // part of a process.
            GedmPartialMessage   = false;
            
            // Time zone, user and version start empty. GedmTimestamp stays null.
            GedmTimeZone         = string.Empty;
            GedmUser             = string.Empty;
            GedmVersion          = string.Empty;
        }

        #region Gedm Generic Properties

		/// <summary>
		/// The gedm active status
		/// <span class="property-guid" hidden="hidden">c51f5a06-dbf4-46b2-8cc6-c2ba971fe57f</span>
		/// <span class="property-definition-required">false</span>
		/// <span class="property-def-time" hidden="hidden">20/12/2017 15:09:18</span>
		/// <span class="property-description" hidden="hidden">GEDM data type for check the License of a process or (from Addresses.V1-CommercialIntegration.Isdm.V1-GEDM.RefValue.yaml)</span>
		/// </summary>
		public string GedmActiveStatus { get; set; }

		/// <summary>
		/// The gedm host
		/// <span class="property-guid" hidden="hidden">d20b5b20ac604c66a38b3b5554ffcc18</span>
		/// <span class="property-definition-required">false</span>
		/// <span class="property-def-time" hidden="hidden">12/09/2017 10:14:39</span>
		/// <span class="property-description" hidden="hidden">Host UN_LocationCode</span>
		/// </summary>
		public string GedmHost { get; set; }

		/// <summary>
		/// The gedm incoming event
		/// <span class="property-guid" hidden="hidden">96f0bdee26a142a484246b2ed0a4943b</span>
		/// <span class="property-definition-required">false</span>
		/// <span class="property-def-time" hidden="hidden">12/09/2017 10:17:09</span>
		/// <span class="property-description" hidden="hidden">Incoming Process Event (Addresses.V1-ProcessEvents-Integration-GMI.yaml)</span>
		/// </summary>
		public string GedmIncomingEvent { get; set; }

		/// <summary>
		/// The gedm incoming process identifier
		/// <span class="property-guid" hidden="hidden">ce9cc893-dfd5-4cf7-baf4-8a8da3e2e0f8</span>
		/// <span class="property-definition-required">false</span>
		/// <span class="property-def-time" hidden="hidden">06/09/2017 10:02:26</span>
		/// <span class="property-description" hidden="hidden">ID in another GEDM system, with the.</span>
		/// </summary>
		public string GedmIncomingProcessID { get; set; }

		/// <summary>
		/// The gedm language
		/// <span class="property-guid" hidden="hidden">a98b9044fbb947de9c92211b0bae5675</span>
		/// <span class="property-definition-required">false</span>
		/// <span class="property-def-time" hidden="hidden">12/09/2017 10:27:26</span>
		/// <span class="property-description" hidden="hidden">Language-Code (Addresses.V1-Language-Addresses.yaml)</span>
		/// </summary>
		public string GedmLanguage { get; set; }

		/// <summary>
		/// The gedm licence identifier
		/// <span class="property-guid" hidden="hidden">12b6e945</span>
		/// <span class="property-definition-required">false</span>
		/// <span class="property-def-time" hidden="hidden">05/09/2017 19:33:55</span>
		/// <span class="property-description" hidden="hidden">ID of the License.</span>
		/// </summary>
		public string GedmLicenceId { get; set; }

		/// <summary>
		/// The type of the gedm licence
		/// <span class="property-guid" hidden="hidden">8a72fa51508443deb939236a9f8c5120</span>
		/// <span class="property-definition-required">false</span>
		/// <span class="property-def-time" hidden="hidden">12/09/2017 10:34:44</span>
		/// <span class="property-description" hidden="hidden">Type of Licences (from Addresses.V1-PermissionSpecifier.yaml)</span>
		/// </summary>
		public string GedmLicenceType { get; set; }

		/// <summary>
		/// The gedm logical tenant
		/// <span class="property-guid" hidden="hidden">0ee98af5-7cee-4a45-ab9c-fd44df4f97b9</span>
		/// <span class="property-definition-required">false</span>
		/// <span class="property-def-time" hidden="hidden">28/02/2017 09:51:05</span>
		/// <span class="property-description" hidden="hidden">Logical tenant (RefValue/Id.V1-AttributeClasses.)</span>
		/// </summary>
		public string GedmLogicalTenant { get; set; }

		/// <summary>
		/// The gedm mandant
		/// <span class="property-guid" hidden="hidden">4efde1b3</span>
		/// <span class="property-definition-required">false</span>
		/// <span class="property-def-time" hidden="hidden">12/09/2017 10:13:46</span>
		/// <span class="property-description" hidden="hidden">Id concatenated with system Id</span>
		/// </summary>
		public string GedmMandant { get; set; }

		/// <summary>
		/// The gedm organisation unit
		/// <span class="property-guid" hidden="hidden">4C224D4DC4B84E7FAFC8BC836F0AEE74</span>
		/// <span class="property-definition-required">false</span>
		/// <span class="property-def-time" hidden="hidden">12/09/2017 10:19:40</span>
		/// <span class="property-description" hidden="hidden">The id of the organisation unit that is responsible for the GEDM process.. Multiple organisation units are possible</span>
		/// </summary>
		public string GedmOrganisationUnit { get; set; }

		/// <summary>
		/// The gedm outgoing event
		/// <span class="property-guid" hidden="hidden">565490b2</span>
		/// <span class="property-definition-required">false</span>
		/// <span class="property-def-time" hidden="hidden">12/09/2017 10:21:42</span>
		/// <span class="property-description" hidden="hidden">Process Event.</span>
		/// </summary>
		public string GedmOutgoingEvent { get; set; }

		/// <summary>
		/// The gedm outgoing process identifier
		/// <span class="property-guid" hidden="hidden">AA83C7940E314CA883B690A383105937</span>
		/// <span class="property-definition-required">false</span>
		/// <span class="property-def-time" hidden="hidden">28/04/2017 09:50:03</span>
		/// <span class="property-description" hidden="hidden">ID in another GEDM system (usually another PLM System), mirrors the “GedmProcessId” sent by the other system in the current ProcessIdsValue message.</span>
		/// </summary>
		public string GedmOutgoingProcessID { get; set; }

		/// <summary>
		/// The gedm partial message
		/// <span class="property-guid" hidden="hidden">189e4ab7</span>
		/// <span class="property-definition-required">true</span>
		/// <span class="property-def-time" hidden="hidden">13/03/2017 11:40:07</span>
		/// <span class="property-description" hidden="hidden">False for messages with the GEDM BOD. True if the message contains only parts of a GEDM process.</span>
		/// </summary>
		public bool GedmPartialMessage { get; set; }

		/// <summary>
		/// The gedm status type
		/// <span class="property-guid" hidden="hidden">e43d5d47</span>
		/// <span class="property-definition-required">false</span>
		/// <span class="property-def-time" hidden="hidden">25/02/2017 12:07:50</span>
		/// <span class="property-description" hidden="hidden">GEDM data type for check the License of a process or a resource the status (Restriction names).</span><span class="example">
		/// #""NonPublicInformation"""</span>
		/// </summary>
		public string GedmStatusType { get; set; }

		/// <summary>
		/// The gedm sub tenant
		/// <span class="property-guid" hidden="hidden">F0C40DF83BA94BD2A571CC93E457F02B</span>
		/// <span class="property-definition-required">false</span>
		/// <span class="property-def-time" hidden="hidden">12/09/2017 10:35:53</span>
		/// <span class="property-description" hidden="hidden">Sub(employee) tenant. Who made the changes? Who trigger the Event? User is not in our DB, only his employee Id </span>
		/// </summary>
		public string GedmTenant { get; set; }

		/// <summary>
		/// The gedm time zone
		/// <span class="property-guid" hidden="hidden">98b0a9d3516c42ceb3f044c2a28c4ea0</span>
		/// <span class="property-definition-required">false</span>
		/// <span class="property-def-time" hidden="hidden">12/09/2017 10:39:22</span>
		/// <span class="property-description" hidden="hidden">Time-Zone</span>
		/// </summary>
		public string GedmTimeZone { get; set; }

		/// <summary>
		/// The gedm timestamp
		/// <span class="property-guid" hidden="hidden">6fa58117</span>
		/// <span class="property-definition-required">false</span>
		/// <span class="property-def-time" hidden="hidden">03/04/2017 13:01:13</span>
		/// <span class="property-description" hidden="hidden">Creation Timestamp, informationmade available.</span>
		/// </summary>
		public DateTimeOffset? GedmTimestamp { get; set; }

		/// <summary>
		/// The gedm user
		/// <span class="property-guid" hidden="hidden">303eea62b6314aa48d09c4b3f05cf42f</span>
		/// <span class="property-definition-required">false</span>
		/// <span class="property-def-time" hidden="hidden">12/09/2017 10:38:09</span>
		/// <span class="property-description" hidden="hidden">Who made the changes? Who trigger the Event? User is not in our DB, only his employee Id</span>
		/// </summary>
		public string GedmUser { get; set; }

		/// <summary>
		/// The gedm version
		/// <span class="property-guid" hidden="hidden">486b600d29004cd9984a8ff2bfddcedc</span>
		/// <span class="property-definition-required">false</span>
		/// <span class="property-def-time" hidden="hidden">31/08/2017 13:39:10</span>
		/// <span class="property-description" hidden="hidden">Description of the version of the Proceesventes.Interface GMI.yml file Addresses.V1-ProcessEvents-Integration-GMI.yaml</span>
		/// </summary>
		public string GedmVersion { get; set; }
		#endregion
    }
}
