/*
 * Abstract material record holding a quantity-unit link and a serial-number-required flag, which
 * the constructor sets to false. The unit appears as a GedmLocalReference and as
 * IndmQuantityUnitId, whose attribute names IsdmConfigurationQuantityUnit. Nothing here keeps
 * these two forms consistent.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_38.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_38.Generic;

namespace WELDAVIK.DataModel.Old.V2_38.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    [CreateUpdate]
    [IsFiltered]
    public abstract class IndmConfigurationMaterial : GedmResource, IConfigurationData
    {
        protected IndmConfigurationMaterial()
        {
            IndmIsSerialNoRequired = false;
        }

        public GedmLocalReference IndmQuantityUnit
        {
            get;
            set;
        }

        public bool IndmIsSerialNoRequired
        {
            get;
            set;
        }

        [Reference(typeof(IsdmConfigurationQuantityUnit))]
        [ExportIgnore]
        [CompareIgnore]
        public string IndmQuantityUnitId
        {
            get;
            set;
        }
    }
}
