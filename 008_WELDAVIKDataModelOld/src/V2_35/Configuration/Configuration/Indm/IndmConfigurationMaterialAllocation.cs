/*
 * Abstract allocation of a material quantity, with batch, serial number and warehouse details. It
 * links to an employee allocation as both a reference and an id, and that property is the one the
 * Employee attribute names. The constructor sets the quantity to zero and the required serial
 * number and warehouse to empty strings.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_35.Generic;

namespace WELDAVIK.DataModel.Old.V2_35.Configuration.Configuration.Indm;

[Schema("Configuration")]
[CreateUpdate]
[IsFiltered]
[Employee("IndmEmployeeAllocation")]
public abstract class IndmConfigurationMaterialAllocation : GedmResource
{
    protected IndmConfigurationMaterialAllocation()
    {
        IndmQuantity = decimal.Zero;
        IndmSerialNumber = string.Empty;
        IndmWarehouse = string.Empty;
    }

    public string? IndmBatchNumber { get; set; }

    [DoNotRemove]
    public GedmLocalReference? IndmEmployeeAllocation { get; set; }

    public decimal IndmQuantity { get; set; }

    public string IndmSerialNumber { get; set; }

    public string IndmWarehouse { get; set; }

    public string? IndmWarehouseDetail { get; set; }

    [ExportIgnore]
    [CompareIgnore]
    public string? IndmEmployeeAllocationId { get; set; }
}
