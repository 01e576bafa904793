/*
 * Abstract material allocation record on GedmResource, marked IsFiltered and with an Employee
 * attribute naming IndmEmployeeAllocation. It holds batch, serial and warehouse strings and a
 * decimal quantity. The allocated employee is held both as a GedmLocalReference and as an id whose
 * Reference points at IsdmConfigurationEmployeeResource.
 */
using System.ComponentModel.DataAnnotations;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_39.Generic;

namespace WELDAVIK.DataModel.Old.V2_39.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    [CreateUpdate]
    [Employee("IndmEmployeeAllocation")]
    [IsFiltered]
    public abstract class IndmConfigurationMaterialAllocation : GedmResource,
        IConfigurationData
    {
        protected IndmConfigurationMaterialAllocation()
        {
            // Quantity starts at zero, and serial number and warehouse start empty;
            // IndmBatchNumber and IndmWarehouseDetail are not set and stay null.
            IndmQuantity = decimal.Zero;
            IndmSerialNumber = string.Empty;
            IndmWarehouse = string.Empty;
        }

        public GedmLocalReference IndmEmployeeAllocation {
            get;
            set;
        }

        public string IndmBatchNumber {
            get;
            set;
        }

        public decimal IndmQuantity {
            get;
            set;
        }

        public string IndmSerialNumber {
            get;
            set;
        }

        public string IndmWarehouse {
            get;
            set;
        }

        public string IndmWarehouseDetail {
            get;
            set;
        }

        [ExportIgnore]
        [CompareIgnore]
        [Reference(typeof(Isdm.IsdmConfigurationEmployeeResource))]
        public string IndmEmployeeAllocationId { get; set; }
    }
}
