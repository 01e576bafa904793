/*
 * Abstract allocation record pairing a material quantity with an employee, plus a batch number,
 * serial number, warehouse and warehouse detail as free text. The employee appears as
 * IndmEmployeeAllocation and as IndmEmployeeAllocationId, whose attribute names
 * IsdmConfigurationEmployeeResource. The class-level Employee attribute names the
 * IndmEmployeeAllocation property.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_38.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_38.Generic;

namespace WELDAVIK.DataModel.Old.V2_38.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    [CreateUpdate]
    [Employee("IndmEmployeeAllocation")]
    [IsFiltered]
    public abstract class IndmConfigurationMaterialAllocation : GedmResource, IConfigurationData
    {
        /// <summary>
        /// The quantity starts at zero and the serial number and warehouse start empty, while the
        /// batch number and warehouse detail stay null. Nothing bounds the quantity, so negative
        /// values are accepted.
        /// </summary>
        protected IndmConfigurationMaterialAllocation()
        {
            IndmQuantity = decimal.Zero;
            IndmSerialNumber = string.Empty;
            IndmWarehouse = string.Empty;
        }

        public GedmLocalReference IndmEmployeeAllocation
        {
            get;
            set;
        }

        public string IndmBatchNumber
        {
            get;
            set;
        }

        public decimal IndmQuantity
        {
            get;
            set;
        }

        public string IndmSerialNumber
        {
            get;
            set;
        }

        public string IndmWarehouse
        {
            get;
            set;
        }

        public string IndmWarehouseDetail
        {
            get;
            set;
        }

        [Reference(typeof(IsdmConfigurationEmployeeResource))]
        [ExportIgnore]
        [CompareIgnore]
        public string IndmEmployeeAllocationId
        {
            get;
            set;
        }
    }
}
