/*
 * Abstract service code resource on GedmResource with two ways to type a code. The first is a
 * nullable IndmServiceCodeType enum, written as its name by StringEnumConverter. The second is a
 * link to a configuration service code type, held as a GedmLocalReference plus an id whose
 * Reference points at IsdmConfigurationServiceCodeType.
 */
using System.ComponentModel.DataAnnotations;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_39.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_39.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Old.V2_39.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    [CreateUpdate]
    public abstract class IndmConfigurationServiceCode : GedmResource,
        IConfigurationData
    {
        /// <summary>
        /// Nullable, so a new instance has no service code type until one is assigned.
        /// </summary>
        [JsonConverter(
   typeof(StringEnumConverter))]
        public IndmServiceCodeType? IndmServiceCodeType
        {
            get;
            set;
        }

        public GedmLocalReference IndmConfigurationServiceCodeType
        {
            get;
            set;
        }

        [CompareIgnore]
        [ExportIgnore]
        [Reference(typeof(Isdm.IsdmConfigurationServiceCodeType))]
        public string IndmConfigurationServiceCodeTypeId { get; set; }
        protected IndmConfigurationServiceCode()
        {
        }
    }
}
