using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Enums.Confirmation;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using WELDAVIK.DataModel.Generic;
using WELDAVIK.DataModel.Configuration.Configuration.Isdm;

namespace WELDAVIK.DataModel.Configuration.Configuration.Indm
{
    /// <summary>
    /// Material aus der Personenplanung
    /// </summary>
    [Employee("IndmEmployeeAllocation")]
    [IsFiltered]
    [Schema(Schemas.Configuration)]
    [CreateUpdate]
    public abstract class IndmConfigurationMaterialAllocation : GedmResource, IConfigurationData
    {
        #region Initialization
        /// <summary>
        /// Init this instance.
        /// </summary>
        protected IndmConfigurationMaterialAllocation()
            : base()
        {
            // Quantity starts at zero, and serial number and warehouse start as empty strings, so
            // they are never null after construction. Batch number and warehouse detail are not
            // set here and stay null until assigned.
            IndmQuantity = decimal.Zero;
            IndmSerialNumber = string.Empty;
            IndmWarehouse = string.Empty;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the person.
        /// </summary>
        /// <value>The person.</value>
        public GedmLocalReference IndmEmployeeAllocation { get; set; }
        /// <summary>
        /// Gets or sets the indm batch number.
        /// </summary>
        /// <value>The indm batch number.</value>
        public string IndmBatchNumber { get; set; }
        /// <summary>
        /// Gets or sets the indm quantity.
        /// </summary>
        /// <value>The indm quantity.</value>
        public decimal IndmQuantity { get; set; }
        /// <summary>
        /// Gets or sets the indm serial number.
        /// </summary>
        /// <value>The indm serial number.</value>
        public string IndmSerialNumber { get; set; }
        /// <summary>
        /// Gets or sets the indm warehouse.
        /// </summary>
        /// <value>The indm warehouse.</value>
        public string IndmWarehouse { get; set; }
        /// <summary>
        /// Gets or sets the indm warehouse detail.
        /// </summary>
        /// <value>The indm warehouse detail.</value>
        public string IndmWarehouseDetail { get; set; }
        /// <summary>
        /// Gets or sets the person identifier.
        /// </summary>
        /// <value>The person identifier.</value>
        [ExportIgnore(true)]
        [CompareIgnore]
        [Reference(typeof(IsdmConfigurationEmployeeResource))]
        public string IndmEmployeeAllocationId { get; set; }
        #endregion

    }
}
