/*
 * Abstract, filtered allocation of a material quantity to an employee allocation, with serial
 * number and warehouse text. The constructor sets the quantity to zero and the serial number and
 * warehouse to empty strings. IndmWarehouseDetail stays null. The Employee attribute names
 * IndmEmployeeAllocation, the reference property declared below.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_32.Generic;

namespace WELDAVIK.DataModel.Old.V2_32.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    [CreateUpdate]
    [IsFiltered]
    [Employee("IndmEmployeeAllocation")]
    public abstract class IndmConfigurationMaterialAllocation : GedmResource
    {
        protected IndmConfigurationMaterialAllocation()
        {
            IndmQuantity = (decimal)0.0;
            IndmSerialNumber = string.Empty;
            IndmWarehouse = string.Empty;
        }

        /// <summary>
        /// The property name must stay IndmEmployeeAllocation, because the class-level Employee
        /// attribute refers to it by that string.
        /// </summary>
        [DoNotRemove]
        public GedmLocalReference IndmEmployeeAllocation { get; set; }
        public decimal IndmQuantity { get; set; }
        public string IndmSerialNumber { get; set; }
        public string IndmWarehouse { get; set; }
        public string IndmWarehouseDetail { get; set; }


        /// <summary>
        /// Id that goes with IndmEmployeeAllocation, marked ExportIgnore(true) and CompareIgnore.
        /// </summary>
        [ExportIgnore(true)]
        [CompareIgnore]
        public string IndmEmployeeAllocationId { get; set; }
    }
}
