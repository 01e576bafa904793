/*
 * Abstract material resource, marked IsFiltered. Its quantity unit is kept as both a
 * GedmLocalReference and the string IndmQuantityUnitId, and its serial-number flag starts false.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_36.Generic;

namespace WELDAVIK.DataModel.Old.V2_36.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    [CreateUpdate()]
    [IsFiltered]
    public abstract class IndmConfigurationMaterial : GedmResource
    {
        protected IndmConfigurationMaterial()
        {
            IndmIsSerialNoRequired = false;
        }

        public GedmLocalReference IndmQuantityUnit { get; set; }
        public bool IndmIsSerialNoRequired { get; set; }

        [ExportIgnore]
        [CompareIgnore]
        public string IndmQuantityUnitId { get; set; }
    }
}
