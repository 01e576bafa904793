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
    /// Status
    /// </summary>
    [Schema(Schemas.Configuration)]
    [CreateUpdate]
    public abstract class IndmConfigurationStatus : GedmResource, IConfigurationData
    {
        /// <summary>
        /// Init this instance.
        /// </summary>
        protected IndmConfigurationStatus()
            : base()
        {
            // Project is the zero value of the enum, so this only states the default a fresh
            // instance already has. Because of StringEnumConverter it is serialized as the name
            // "Project" rather than 0. The status type starts empty, not null.
            IndmApplicationType = IndmConfirmationOrderApplicationType.Project;
            IndmStatusType = string.Empty;
        }

        /// <summary>
        /// Gets or sets the type of the indm application.
        /// </summary>
        /// <value>The type of the indm application.</value>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmConfirmationOrderApplicationType IndmApplicationType { get; set; }

        /// <summary>
        /// Gets or sets the type of the indm status.
        /// </summary>
        /// <value>The type of the indm status.</value>
        public string IndmStatusType { get; set; }
    }
}
