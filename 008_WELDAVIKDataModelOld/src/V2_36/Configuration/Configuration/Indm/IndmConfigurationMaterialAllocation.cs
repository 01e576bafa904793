/*
 * Abstract allocation of a material quantity, marked IsFiltered. The Employee attribute names the
 * IndmEmployeeAllocation property, which is also marked DoNotRemove, and that reference's id is
 * held in IndmEmployeeAllocationId.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_36.Generic;

namespace WELDAVIK.DataModel.Old.V2_36.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    [CreateUpdate()]
    [Employee("IndmEmployeeAllocation")]
    [IsFiltered]
    public abstract class IndmConfigurationMaterialAllocation : GedmResource
    {
        /// <summary>
        /// Quantity starts at zero, and serial number and warehouse start empty. Batch number and
        /// warehouse detail stay null.
        /// </summary>
        protected IndmConfigurationMaterialAllocation()
        {
            IndmQuantity = 0;
            IndmSerialNumber = string.Empty;
            IndmWarehouse = string.Empty;
        }

        public string IndmBatchNumber { get; set; }
        [DoNotRemove]
        public GedmLocalReference IndmEmployeeAllocation { get; set; }
        public decimal IndmQuantity { get; set; }
        public string IndmSerialNumber { get; set; }
        public string IndmWarehouse { get; set; }
        public string IndmWarehouseDetail { get; set; }

        [ExportIgnore]
        [CompareIgnore]
        public string IndmEmployeeAllocationId { get; set; }
    }
}
