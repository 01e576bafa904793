/*
 * Abstract link between a system and a contact. Unlike the other records here, it does not derive
 * from GedmResource and has no CreateUpdate attribute, so it declares its own id, version,
 * timestamps and deleted flag. The contact appears as SystemContact and SystemContactId, whose
 * attribute names IsdmConfigurationContact. The constructor sets GedmGlobalId to empty, while Id
 * starts null.
 */
using System;

using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_38.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_38.Generic;

using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_38.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    public abstract class IndmConfigurationSystemContact : IDataIdentifier, IData, IConfigurationData
    {
        protected IndmConfigurationSystemContact()
        {
            GedmGlobalId = string.Empty;
        }

        public GedmLocalReference SystemContact
        {
            get;
            set;
        }

        public string GedmGlobalId
        {
            get;
            set;
        }

        [Reference(typeof(IsdmConfigurationContact))]
        [ExportIgnore]
        [CompareIgnore]
        public string SystemContactId
        {
            get;
            set;
        }

        /// <summary>
        /// JsonProperty gives these bookkeeping members lower-case JSON names such as "id" and
        /// "createdAt". GedmGlobalId and the contact fields have no rename here.
        /// </summary>
        [NavigationIgnore]
        [JsonProperty("id")]
        [ExportIgnore]
        public string Id
        {
            get;
            set;
        }

        /// <summary>
        /// Newtonsoft writes this byte array as a base64 string under "version".
        /// </summary>
        [JsonProperty("version")]
        [ExportIgnore]
        [CompareIgnore]
        [NavigationIgnore]
        public byte[] Version
        {
            get;
            set;
        }

        /// <summary>
        /// Nullable, so a record can have no creation time set.
        /// </summary>
        [JsonProperty("createdAt")]
        [ExportIgnore]
        [CompareIgnore]
        [NavigationIgnore]
        public DateTimeOffset? CreatedAt
        {
            get;
            set;
        }

        [JsonProperty("updatedAt")]
        [ExportIgnore]
        [CompareIgnore]
        public DateTimeOffset? UpdatedAt
        {
            get;
            set;
        }

        [JsonProperty("deleted")]
        [ExportIgnore]
        public bool Deleted
        {
            get;
            set;
        }
    }
}
