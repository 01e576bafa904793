/*
 * Abstract base for a confirmation order item built on GedmOrder. It adds a note, a priority, a
 * status, an application type, billing and operation-type references and attached documents. Each
 * local reference has a matching string id property.
 */
using WELDAVIK.DataModel.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Enums;
using WELDAVIK.DataModel.Enums.Confirmation;
using WELDAVIK.DataModel.Generic;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using WELDAVIK.DataModel.Domain.Converters;

namespace WELDAVIK.DataModel.Confirmation.Confirmation.Indm
{
	[Schema("Confirmation")]
	[CreateUpdate]
	public abstract class IndmConfirmationOrderItem : GedmOrder
	{
		public string IndmNote { get; set; }
		
		/// <summary>
		/// StringEnumConverter makes Json.NET read and write this enum by member name instead of by
		/// number.
		/// </summary>
		[JsonConverter(typeof(StringEnumConverter))]
		public IndmConfirmationOrderApplicationType IndmOrderApplicationType { get; set; }
		
		public GedmLocalStatusReference IndmPassiveStatus { get; set; }
		
		[JsonConverter(typeof(StringEnumConverter))]
		public IndmPriority IndmPriority { get; set; }
		
		public GedmLocalReference IndmOperationType { get; set; }
		
		/// <summary>
		/// Status uses the custom NullableStringToEnumConverter rather than the StringEnumConverter
		/// used on the other two enums.
		/// </summary>
		[JsonConverter(typeof(NullableStringToEnumConverter))]
		public IndmConfirmationStatus IndmStatus { get; set; }
		
		public string IndmSpecificSerialNo { get; set; }
		
		public string IndmUserPositionName { get; set; }
		
		public GedmLocalReference IndmBillingType { get; set; }
		
		/// <summary>
		/// Starts as an empty List, so a newly built item has a document collection to add to
		/// without a null check.
		/// </summary>
		[ImportConflictResolution(ConflictResolutionType.Update)]
		public virtual ICollection<IndmAttachment> IndmDocuments { get; set; } = new List<IndmAttachment>();

		/// <summary>
		/// Sets an empty note, Project as the application type and NotSet as the priority. Status
		/// and all references stay at their type defaults.
		/// </summary>
		protected IndmConfirmationOrderItem()
		{
			IndmNote = string.Empty;
			IndmOrderApplicationType = IndmConfirmationOrderApplicationType.Project;
			IndmPriority = IndmPriority.NotSet;
		}

		[CompareIgnore]
		[ExportIgnore(true)]
		public string IndmPassiveStatusId { get; set; }
		
		[CompareIgnore]
		[ExportIgnore(true)]
		[Reference(typeof(IsdmConfigurationOperationType))]
		public string IndmOperationTypeId { get; set; }
		
		[CompareIgnore]
		[ExportIgnore(true)]
		[Reference(typeof(IsdmConfigurationBillingType))]
		public string IndmBillingTypeId { get; set; }
	}
}
