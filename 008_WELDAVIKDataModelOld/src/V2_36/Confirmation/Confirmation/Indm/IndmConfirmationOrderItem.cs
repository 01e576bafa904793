/*
 * Abstract base for confirmation order items in the "Confirmation" schema. It holds attachments, a
 * note, an application type, a priority, an operation-type and a passive-status reference with
 * their raw ids, a status and a serial number. The status goes through
 * NullableStringToEnumConverter, while application type and priority are written as string names.
 * The raw ids are left out of export and comparison.
 */
using System.Collections.Generic;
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
	public abstract class IndmConfirmationOrderItem: GedmOrder
	{
		public virtual ICollection<IndmAttachment> IndmDocuments { get; set; } = new List<IndmAttachment>();
		/// <summary>
		/// Defaults: the note is an empty string, not null, the application type is Project and the
		/// priority is NotSet.
		/// </summary>
		protected IndmConfirmationOrderItem() : base()
		{
			IndmNote = string.Empty;
			IndmOrderApplicationType = IndmConfirmationOrderApplicationType.Project;
			IndmPriority = IndmPriority.NotSet;
		}
		public string IndmNote { get; set; }
		[JsonConverter(typeof(StringEnumConverter))]
		public IndmConfirmationOrderApplicationType IndmOrderApplicationType { get; set; }
		public GedmLocalStatusReference IndmPassiveStatus { get; set; }
		[JsonConverter(typeof(StringEnumConverter))]
		public IndmPriority IndmPriority { get; set; }
		public GedmLocalReference IndmOperationType { get; set; }
		[JsonConverter(typeof(NullableStringToEnumConverter))]
		public IndmConfirmationStatus IndmStatus { get; set; }
		public string IndmSpecificSerialNo { get; set; }
		[CompareIgnore]
		[ExportIgnore]
		public string IndmPassiveStatusId { get; set; }
		[CompareIgnore]
		[ExportIgnore]
		public string IndmOperationTypeId { get; set; }
	}
}
