using FluentResults;


namespace ALTEVO.CALLAREL.Client.Interfaces
{
    /// <summary>
    /// Fluent result indicating a successful material allocation.
    /// </summary>
    public class MaterialAllocationSuccess : Success
    {
        /// <summary>
        /// ALTEVO.CALLAREL.Shared.Master.Warehouse containing the allocated volume.
        /// </summary>
        public string Warehouse
        {
            get;
            set;
        }

        /// <summary>
        /// Warehouse.Name or Warehouse.Temperature.Name.
        /// </summary>
        public string WarehouseDetail
        {
            get;
            set;
        }

        /// <summary>
        /// Allocated volume.
        /// </summary>
        public decimal? Volume
        {
            get;
            set;
        }

        /// <summary>
        /// Unit of the allocated volume.
        /// </summary>
        public string VolumeUnit
        {
            get;
            set;
        }

        /// <summary>
        /// Batch number.
        /// </summary>
        public string BatchNumber
        {
            get;
            set;
        }

        /// <summary>
        /// Serial numbers.
        /// </summary>
        public string SerialNumbers
        {
            get;
            set;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public MaterialAllocationSuccess(string warehouse, string warehouseDetail, decimal? volume, string volumeUnit, string batchNumber, string serialNumbers) : base($@"{warehouse} - {batchNumber} - {volume ?? 0:#,##0.###} {volumeUnit}")
        {
            this.BatchNumber = batchNumber;
            this.Warehouse = warehouse;
            this.Volume = volume;
            this.VolumeUnit = volumeUnit;
            this.WarehouseDetail = warehouseDetail;
            this.SerialNumbers = serialNumbers;
        }
    }
}
