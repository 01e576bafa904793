using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_37.Generic;
using System.ComponentModel.DataAnnotations;

namespace WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Indm
{
	/// <summary>
	/// Alokace zboží
	/// </summary>
	[SchemaAttribute( "Configuration" )]
	[CreateUpdate]
	[Employee( "IndmEmployeeAllocation" )]
	[IsFiltered]
	public abstract class IndmConfigurationMaterialAllocation : GedmResource
	{
		/// <summary>
		/// Informace o alokovaném zdroji
		/// </summary>
		[ExportIgnore]
		[CompareIgnore]
		[Reference( typeof( Isdm.IsdmConfigurationEmployeeResource ) )]
		public string IndmEmployeeAllocationId { get; set; }

		/// <summary>
		/// Informace o alokovaném zdroji
		/// </summary>
		public GedmLocalReference IndmEmployeeAllocation { get; set; }

		/// <summary>
		/// Číslo šarže
		/// </summary>
		public string IndmBatchNumber { get; set; }

		/// <summary>
		/// Množství
		/// </summary>
		public decimal IndmQuantity { get; set; }

		/// <summary>
		/// Sériové číslo
		/// </summary>
		public string IndmSerialNumber { get; set; }

		/// <summary>
		/// Sklad
		/// </summary>
		public string IndmWarehouse { get; set; }

		/// <summary>
		/// Detail skladu
		/// </summary>
		public string IndmWarehouseDetail { get; set; }

		/// <summary>
		/// A new allocation starts with a quantity of zero and empty serial number and warehouse.
		/// IndmBatchNumber and IndmWarehouseDetail stay null.
		/// </summary>
		protected IndmConfigurationMaterialAllocation()
		{
			this.IndmQuantity = decimal.Zero;
			this.IndmSerialNumber = string.Empty;
			this.IndmWarehouse = string.Empty;
		}
	}
}
