/*
 * Abstract contact link that, unlike the other Indm classes here, implements IDataIdentifier and
 * IData itself instead of deriving from GedmResource. Because of that, it declares its own
 * identifier properties. It refers to a contact through SystemContact and SystemContactId, whose
 * Reference points at IsdmConfigurationContact.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_39.Generic;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_39.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    public abstract class IndmConfigurationSystemContact : IDataIdentifier, IData,
        IConfigurationData
    {
        protected IndmConfigurationSystemContact()
        {
            // GedmGlobalId starts empty; Id, Version and the timestamps start null, and Deleted
            // starts false.
            GedmGlobalId = string.Empty;
        }

        public GedmLocalReference SystemContact {
            get;
            set;
        }

        [Reference(typeof (Isdm.IsdmConfigurationContact))]
        [CompareIgnore]
        [ExportIgnore]
        public string SystemContactId { get; set; }

        #region Identifier Properties
        /// <summary>
        /// JsonProperty gives the identifier members lowercase JSON names: id, version, createdAt,
        /// updatedAt and deleted.
        /// </summary>
        [NavigationIgnore]
        [JsonProperty("id")]
        [ExportIgnore]
        public string Id
        {
            get; set;
        }

        public string GedmGlobalId
        {
            get; set;
        }

        /// <summary>
        /// Version is kept as a raw byte array; this class never reads or changes its contents.
        /// </summary>
        [ExportIgnore]
        [CompareIgnore]
        [NavigationIgnore]
        [JsonProperty("version")]
        public byte[] Version
        {
            get; set;
        }

        [ExportIgnore]
        [CompareIgnore]
        [NavigationIgnore]
        [JsonProperty("createdAt")]
        public System.DateTimeOffset? CreatedAt
        {
            get; set;
        }

        [ExportIgnore]
        [CompareIgnore]
        [JsonProperty("updatedAt")]
        public System.DateTimeOffset? UpdatedAt
        {
            get; set;
        }

        [ExportIgnore]
        [JsonProperty("deleted")]
        public bool Deleted
        {
            get; set;
        }
        #endregion
    }
}
