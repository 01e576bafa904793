/*
 * Abstract operation-type record that adds a color string to GedmResource. The string starts null
 * and is stored exactly as given, with no format check.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_38.Generic;

namespace WELDAVIK.DataModel.Old.V2_38.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    [CreateUpdate]
    public abstract class IndmConfigurationOperationType : GedmResource, IConfigurationData
    {
        public string IndmColor
        {
            get;
            set;
        }

        protected IndmConfigurationOperationType()
        {
        }
    }
}
