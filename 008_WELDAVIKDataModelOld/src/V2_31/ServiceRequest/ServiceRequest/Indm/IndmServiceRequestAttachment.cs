using WELDAVIK.DataModel.Old.V2_31.Enums.Confirmation;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Old.V2_31.ServiceRequest.ServiceRequest.Indm
{
	/// <summary>
	/// Abstract base for attachments. The constructor gives every string a non-null empty value and
	/// sets a fixed default type and usage type, so new attachments serialise without nulls.
	/// </summary>
	[Domain.Attributes.Schema("ServiceRequest")]
	[Domain.Attributes.CreateUpdate]
	public abstract class IndmServiceRequestAttachment : Generic.GedmResource
	{
		//<span class="entity-guid" hidden="hidden">B021816248AE42129E7F71AD71D6B99D</span>
		//<span class="entity-def-time" hidden="hidden">09/09/2018 13:12:00</span>
		//<span class="entity-description" hidden="hidden">Individual ServiceRequest Attachment</span>
		protected IndmServiceRequestAttachment()
		{
			// Empty strings, not null, so string comparisons and exports never have to handle a
			// missing value.
			IndmCreatorId          = string.Empty;
			IndmFileURI            = string.Empty;
			IndmNote               = string.Empty;
			// The default type is Template. A caller that never sets the type gets this value.
			IndmType               = IndmAttachmentType.Template;
			// The default usage is External, so an attachment counts as external unless it is
			// marked otherwise.
			IndmUsageType          = IndmAttachmentUsageType.External;
		}

		/// <summary>
		/// Gets or sets the indm creator identifier.
		/// </summary>
		/// <value>
		/// The indm creator identifier.
		/// </value>
		//<span class="property-guid" hidden="hidden">8D3892C3FADB4E669124BFF83F0F4DBC</span>
		//<span class="property-definition-required">false</span>
		//<span class="property-def-time" hidden="hidden">09/09/2018 13:16:18</span>
		//<span class="property-description" hidden="hidden">CreatorId</span>
		public string IndmCreatorId { get; set; }

		/// <summary>
		/// Gets or sets the indm file URI.
		/// </summary>
		/// <value>
		/// The indm file URI.
		/// </value>
		//<span class="property-guid" hidden="hidden">94BA634F0B3247B0B30A02A1F71A6B8A</span>
		//<span class="property-definition-required">false</span>
		//<span class="property-def-time" hidden="hidden">09/09/2018 13:16:53</span>
		//<span class="property-description" hidden="hidden">File URI</span>
		public string IndmFileURI { get; set; }

		/// <summary>
		/// Gets or sets the indm note.
		/// </summary>
		/// <value>
		/// The indm note.
		/// </value>
		//<span class="property-guid" hidden="hidden">EC22B7CBE2784C8A9CDDCEC96DEC4FD5</span>
		//<span class="property-definition-required">false</span>
		//<span class="property-def-time" hidden="hidden">09/09/2018 13:17:00</span>
		//<span class="property-description" hidden="hidden">Note</span>
		public string IndmNote { get; set; }

		/// <summary>
		/// Gets or sets the type of the indm.
		/// </summary>
		/// <value>
		/// The type of the indm.
		/// </value>
		//<span class="property-guid" hidden="hidden">A70E2867A26C4A7C9088DCD36A6207DC</span>
		//<span class="property-definition-required">false</span>
		//<span class="property-def-time" hidden="hidden">08/09/2018 14:37:14</span>
		//<span class="property-description" hidden="hidden">Attachment Type Code</span>
		[JsonConverter(typeof(StringEnumConverter))]
		public IndmAttachmentType IndmType { get; set; }

		/// <summary>
		/// Gets or sets the type of the indm usage.
		/// </summary>
		/// <value>
		/// The type of the indm usage.
		/// </value>
		//<span class="property-guid" hidden="hidden">CBAA3C8855C343A5A174C2B58AF16C34</span>
		//<span class="property-definition-required">false</span>
		//<span class="property-def-time" hidden="hidden">09/09/2018 13:15:44</span>
		//<span class="property-description" hidden="hidden">Internal/External Flag</span>
		[JsonConverter(typeof(StringEnumConverter))]
		public IndmAttachmentUsageType IndmUsageType { get; set; }
	}
}
