/*
 * Acts as the root of the Isdm configuration set, holding one collection per kind of configuration
 * item. Items such as contacts, currencies and activity templates point back through an
 * IsdmConfigurationHeaderId key and a JSON-ignored IsdmConfigurationHeader property, and their
 * Relationship attributes name this type and the matching collection through nameof. Renaming a
 * collection here therefore breaks those item classes at compile time instead of silently. Unlike
 * the item classes, it carries the Header attribute and no RemovalCheck.
 */
namespace WELDAVIK.DataModel.Old.V2_33.Configuration.Configuration.Isdm
{
	using System.Collections.Generic;
	using WELDAVIK.DataModel.Domain.Attributes;
	using WELDAVIK.DataModel.Old.V2_33.Configuration.Configuration.Indm;

	[Schema("Configuration")]
	[MappingIgnore]
	[AllowPartial]
	[CreateUpdate]
	[Header]
	public class IsdmConfigurationHeader : IndmConfigurationHeader
	{
		/// <summary>
		/// Every collection starts as an empty List, so a newly built header can be iterated or
		/// added to without null checks; a setter can still replace it, including with null.
		/// </summary>
		public virtual ICollection<IsdmConfigurationContact> IsdmConfigurationContacts { get; set; } = new List<IsdmConfigurationContact>();

		public virtual ICollection<IsdmConfigurationMaterial> IsdmConfigurationMaterials { get; set; } = new List<IsdmConfigurationMaterial>();

		public virtual ICollection<IsdmConfigurationQuantityUnit> IsdmConfigurationQuantityUnits { get; set; } = new List<IsdmConfigurationQuantityUnit>();

		public virtual ICollection<IsdmConfigurationStatus> IsdmConfigurationStatuses { get; set; } = new List<IsdmConfigurationStatus>();

		public virtual ICollection<IsdmConfigurationCurrency> IsdmConfigurationCurrencies { get; set; } = new List<IsdmConfigurationCurrency>();

		public virtual ICollection<IsdmConfigurationOperationType> IsdmConfigurationOperationTypes { get; set; } = new List<IsdmConfigurationOperationType>();

		public virtual ICollection<IsdmConfigurationFileCategory> IsdmConfigurationFileCategories { get; set; } = new List<IsdmConfigurationFileCategory>();

		public virtual ICollection<IsdmConfigurationSystem> IsdmConfigurationSystems { get; set; } = new List<IsdmConfigurationSystem>();

		public virtual ICollection<IsdmConfigurationEmployeeResource> IsdmConfigurationEmployeeResources { get; set; } = new List<IsdmConfigurationEmployeeResource>();

		public virtual ICollection<IsdmConfigurationTimePauseReason> IsdmConfigurationTimePauseReasons { get; set; } = new List<IsdmConfigurationTimePauseReason>();

		public virtual ICollection<IsdmConfigurationServiceCode> IsdmConfigurationServiceCodes { get; set; } = new List<IsdmConfigurationServiceCode>();

		public virtual ICollection<IsdmConfigurationVacationType> IsdmConfigurationVacationTypes { get; set; } = new List<IsdmConfigurationVacationType>();

		public virtual ICollection<IsdmConfigurationActivityCategory> IsdmConfigurationActivityCategories { get; set; } = new List<IsdmConfigurationActivityCategory>();

		public virtual ICollection<IsdmConfigurationActivityTemplate> IsdmConfigurationActivityTemplates { get; set; } = new List<IsdmConfigurationActivityTemplate>();

		public virtual ICollection<IsdmConfigurationCostType> IsdmConfigurationCostTypes { get; set; } = new List<IsdmConfigurationCostType>();
	}
}
