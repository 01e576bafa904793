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
    /// Die Operationstypen
    /// </summary>
    [Schema(Schemas.Configuration)]
    [CreateUpdate]
    public abstract class IndmConfigurationOperationType : GedmResource, IConfigurationData
    {
        /// <summary>
        /// Gets or sets the color.
        /// </summary>
        /// <value>The color.</value>
        public string IndmColor { get; set; }

        /// <summary>
        /// Init this instance.
        /// </summary>
        protected IndmConfigurationOperationType()
            : base()
        {

        }
    }
}
