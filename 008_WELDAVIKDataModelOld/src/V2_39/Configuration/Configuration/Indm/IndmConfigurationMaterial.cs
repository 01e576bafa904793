/*
 * Abstract material record on GedmResource, marked IsFiltered, with two stock flags. Its quantity
 * unit is held both as a GedmLocalReference and as an id whose Reference points at
 * IsdmConfigurationQuantityUnit.
 */
using System.ComponentModel.DataAnnotations;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_39.Generic;

namespace WELDAVIK.DataModel.Old.V2_39.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    [CreateUpdate]
    [IsFiltered]
    public abstract class IndmConfigurationMaterial : GedmResource,
        IConfigurationData
    {
        protected IndmConfigurationMaterial()
        {
            // Both flags are set false here, matching the bool default; IndmQuantityUnit and its
            // id start null.
            IndmIsSerialNoRequired = false;
            IndmNoStock = false;
        }
        public GedmLocalReference IndmQuantityUnit {
            get;
            set;
        }

        public bool IndmIsSerialNoRequired {
            get;
            set;
        }

        public bool IndmNoStock {
            get;
            set;
        }

        [ExportIgnore]
        [CompareIgnore]
        [Reference(typeof(Isdm.IsdmConfigurationQuantityUnit))]
        public string IndmQuantityUnitId { get; set; }
    }
}
