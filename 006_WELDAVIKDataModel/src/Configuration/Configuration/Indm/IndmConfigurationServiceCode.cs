using WELDAVIK.DataModel.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Enums.Confirmation;
using WELDAVIK.DataModel.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Configuration.Configuration.Indm
{
    /// <summary>
    /// Leistungsart
    /// </summary>
    [Schema(Schemas.Configuration)]
    [CreateUpdate]
    public abstract class IndmConfigurationServiceCode : GedmResource, IConfigurationData
    {
        /// <summary>
        /// The indm service code type
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmServiceCodeType? IndmServiceCodeType { get; set; }

        /// <summary>
        /// Gets or sets the type of the indm configuration service code.
        /// </summary>
        /// <value>The type of the indm configuration service code.</value>
        public GedmLocalReference IndmConfigurationServiceCodeType { get; set; }

        /// <summary>
        /// Gets or sets the identifier of the indm configuration service code type.
        /// </summary>
        /// <value>The identifier of the indm configuration service code type.</value>
        [CompareIgnore]
        [ExportIgnore(true)]
        [Reference(typeof(IsdmConfigurationServiceCodeType))]
        public string IndmConfigurationServiceCodeTypeId { get; set; }

        /// <summary>
        /// Init this instance.
        /// </summary>
        protected IndmConfigurationServiceCode()
            : base()
        {

        }
    }
}
