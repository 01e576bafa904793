/*
 * Abstract material allocation recording quantity, serial number and warehouse against an employee
 * allocation reference. EmployeeAttribute names IndmEmployeeAllocation as the member it applies
 * to.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_31.Generic;

namespace WELDAVIK.DataModel.Old.V2_31.Configuration.Configuration.Indm;

[Schema("Configuration")]
[CreateUpdate, EmployeeAttribute(nameof(IndmEmployeeAllocation)), IsFiltered]
public abstract class IndmConfigurationMaterialAllocation : GedmResource
{
	/// <summary>
	/// Quantity starts at zero and serial number and warehouse start empty; warehouse detail and
	/// the allocation id stay null.
	/// </summary>
	protected IndmConfigurationMaterialAllocation()
	{
		IndmQuantity = decimal.Zero;
		IndmSerialNumber = string.Empty;
		IndmWarehouse = string.Empty;
	}

	[DoNotRemove]
	public GedmLocalReference IndmEmployeeAllocation { get; set; }

	public decimal IndmQuantity { get; set; }

	public string IndmSerialNumber { get; set; }

	public string IndmWarehouse { get; set; }

	public string IndmWarehouseDetail { get; set; }
	
	[ExportIgnore, CompareIgnore]
	public string IndmEmployeeAllocationId { get; set; }
}
