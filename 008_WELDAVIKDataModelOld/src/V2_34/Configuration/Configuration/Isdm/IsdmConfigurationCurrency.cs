/*
 * Extends the inherited currency with a link to the IsdmConfigurationHeader listing it in
 * IsdmConfigurationCurrencies. The link is held both as a string id and as a navigation property.
 * The id's Relationship attribute names that collection as a string, which must follow any rename
 * of the header property. Apart from this link, all data comes from the base currency class.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Enums;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_34.Configuration.Configuration.Isdm
{
//------------------------------------------------------------------------------------------------------------
// Interfaces
//------------------------------------------------------------------------------------------------------------
#region Interfaces
#endregion

//------------------------------------------------------------------------------------------------------------
// Classes
//------------------------------------------------------------------------------------------------------------
#region Classes

    [SchemaAttribute("Configuration")]
    [RemovalCheckAttribute]
    [CreateUpdateAttribute]
    [MappingIgnore]
    [AllowPartialAttribute]
    public class IsdmConfigurationCurrency : Old.V2_34.Configuration.Configuration.Indm.IndmConfigurationCurrency
    {
        //------------------------------------------------------------------------------------------------------------
        // Constructors
        //------------------------------------------------------------------------------------------------------------
        #region Constructors
        public IsdmConfigurationCurrency()
        {
        }
        #endregion

        //------------------------------------------------------------------------------------------------------------
        // Transformation Properties
        //------------------------------------------------------------------------------------------------------------
        #region Transformation Properties

        [CompareIgnore]
        [ExportIgnore]
        [Relationship("IsdmConfigurationHeader", "IsdmConfigurationCurrencies")]
        public string IsdmConfigurationHeaderId { get; set; }

        /// <summary>
        /// Navigation back to the owning header, matched by IsdmConfigurationHeaderId. JsonIgnore
        /// excludes it from serialized output, so header-to-currency JSON does not recurse back
        /// into the header.
        /// </summary>
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore]
        [JsonIgnore]
        public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }
        #endregion
    }
    #endregion
}
