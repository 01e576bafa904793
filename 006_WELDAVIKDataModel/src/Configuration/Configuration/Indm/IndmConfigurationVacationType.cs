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
    /// Abwesenheitsart
    /// </summary>
    [Schema(Schemas.Configuration)]
    [CreateUpdate]
    public abstract class IndmConfigurationVacationType : GedmResource, IConfigurationData
    {
        /// <summary>
        /// Init this instance.
        /// </summary>
        protected IndmConfigurationVacationType()
            : base()
        {

        }
    }
}
