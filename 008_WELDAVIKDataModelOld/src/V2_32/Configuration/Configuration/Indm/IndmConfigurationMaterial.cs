/*
 * Abstract, filtered material resource with a quantity-unit reference and a serial-number-required
 * flag that starts false.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_32.Generic;

namespace WELDAVIK.DataModel.Old.V2_32.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    [CreateUpdate]
    [IsFiltered]
    public abstract class IndmConfigurationMaterial : GedmResource
    {
        protected IndmConfigurationMaterial()
        {
            IndmIsSerialNoRequired = false;
        }

        public GedmLocalReference IndmQuantityUnit { get; set; }
        public bool IndmIsSerialNoRequired { get; set; }

        /// <summary>
        /// Id that goes with the IndmQuantityUnit reference, marked ExportIgnore(true) and
        /// CompareIgnore.
        /// </summary>
        [ExportIgnore(true)]
        [CompareIgnore]
        public string IndmQuantityUnitId { get; set; }
    }
}
