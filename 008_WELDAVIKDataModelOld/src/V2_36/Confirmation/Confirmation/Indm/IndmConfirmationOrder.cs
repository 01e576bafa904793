/*
 * Abstract base for confirmation orders in the "Confirmation" schema. It adds to GedmOrder a note,
 * an application type, a contact and a passive-status reference with their raw ids, a reference
 * order text and a status. The status is read through NullableStringToEnumConverter, while the
 * application type is written as a string name.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Old.V2_36.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_36.Generic;
namespace WELDAVIK.DataModel.Old.V2_36.Confirmation.Confirmation.Indm
{
	[Schema("Confirmation")]
	[CreateUpdate]
	public abstract class IndmConfirmationOrder: GedmOrder
	{
		/// <summary>
		/// The note starts as an empty string, not null, and the application type starts as
		/// Project.
		/// </summary>
		protected IndmConfirmationOrder() : base()
		{
			IndmNote = string.Empty;
			IndmOrderApplicationType = IndmConfirmationOrderApplicationType.Project;
		}
		public GedmLocalReference IndmBusinessPartnerContact { get; set; }
		public string IndmNote { get; set; }
		[JsonConverter(typeof(StringEnumConverter))]
		public IndmConfirmationOrderApplicationType IndmOrderApplicationType { get; set; }
		public GedmLocalStatusReference IndmPassiveStatus { get; set; }
		public string IndmReferenceOrder { get; set; }
		[JsonConverter(typeof(NullableStringToEnumConverter))]
		public IndmConfirmationStatus IndmStatus { get; set; }
		[CompareIgnore]
		[ExportIgnore]
		public string IndmBusinessPartnerContactId { get; set; }
		[CompareIgnore]
		[ExportIgnore]
		public string IndmPassiveStatusId { get; set; }
	}
}
