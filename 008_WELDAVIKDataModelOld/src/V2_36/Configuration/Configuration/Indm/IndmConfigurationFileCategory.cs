/*
 * Abstract file category resource with one flag, IndmDefaultAppFileCategory. The constructor sets
 * it to false, which is the value a bool already has by default.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_36.Generic;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_36.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    [CreateUpdate()]
    public abstract class IndmConfigurationFileCategory : GedmResource
    {
        protected IndmConfigurationFileCategory()
        {
            IndmDefaultAppFileCategory = false;
        }

        public bool IndmDefaultAppFileCategory { get; set; }
    }
}
