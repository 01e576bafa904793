/*
 * Provides the abstract base for confirmation order items: attached documents, a note, application
 * type, priority, passive status, operation type and status. Each reference is paired with a
 * string key marked CompareIgnore and ExportIgnore. The protected constructor fills in defaults
 * that every derived item starts with.
 */
namespace WELDAVIK.DataModel.Old.V2_33.Confirmation.Confirmation.Indm
{
	using System.Collections.Generic;
	using WELDAVIK.DataModel.Domain;
	using WELDAVIK.DataModel.Domain.Attributes;
	using WELDAVIK.DataModel.Domain.Converters;
	using WELDAVIK.DataModel.Old.V2_33.Enums.Confirmation;
	using WELDAVIK.DataModel.Old.V2_33.Generic;
	using Newtonsoft.Json;
	using Newtonsoft.Json.Converters;

	[Schema("Confirmation")]
	[CreateUpdate]
	public abstract class IndmConfirmationOrderItem : GedmOrder // DO NOT ADD default value attribute to classes inheriting from IndmConfirmationOrderItem as import order of items is not predictable
	{
		public virtual ICollection<IndmAttachment> IndmDocuments { get; set; } = new List<IndmAttachment>();

		protected IndmConfirmationOrderItem()
		{
			IndmNote = string.Empty;
			IndmOrderApplicationType = IndmConfirmationOrderApplicationType.Project;
			IndmPriority = IndmPriority.NotSet;
		}

		public string IndmNote { get; set; }

		/// <summary>
		/// StringEnumConverter writes the enum by member name instead of its number.
		/// </summary>
		[JsonConverter(typeof(StringEnumConverter))]
		public IndmConfirmationOrderApplicationType IndmOrderApplicationType { get; set; }

		public GedmLocalStatusReference IndmPassiveStatus { get; set; }

		[JsonConverter(typeof(StringEnumConverter))]
		public IndmPriority IndmPriority { get; set; }

		public GedmLocalReference IndmOperationType { get; set; }

		/// <summary>
		/// The constructor does not set this, so a new item holds whichever IndmConfirmationStatus
		/// member has the value zero.
		/// </summary>
		[JsonConverter(typeof(NullableStringToEnumConverter))]
		public IndmConfirmationStatus IndmStatus { get; set; }

		[CompareIgnore] [ExportIgnore(true)] public string IndmPassiveStatusId { get; set; }

		[CompareIgnore] [ExportIgnore(true)] public string IndmOperationTypeId { get; set; }
	}
}
