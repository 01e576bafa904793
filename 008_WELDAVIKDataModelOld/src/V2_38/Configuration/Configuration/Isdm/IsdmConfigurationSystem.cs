/*
 * Concrete system record placed under one IsdmConfigurationHeader by id, with
 * IsdmConfigurationSystemContacts as a child list that starts empty. It also inherits
 * IndmDocuments, so a system owns both attachments and contact links. The header object is not
 * serialized with the system, which avoids a loop if the header lists its systems.
 */
using System.Collections.Generic;

using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_38.Configuration.Configuration.Indm;

using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_38.Configuration.Configuration.Isdm
{
    [Schema("Configuration")]
    [MappingIgnore]
    [AllowPartial]
    [CreateUpdate]
    [RemovalCheck]
    public class IsdmConfigurationSystem : IndmConfigurationSystem
    {
        [ExportIgnore]
        [Relationship(nameof(IsdmConfigurationHeader), "IsdmConfigurationSystems")]
        [CompareIgnore]
        public string IsdmConfigurationHeaderId
        {
            get;
            set;
        }

        [NavigationIgnore]
        [ExportIgnore]
        [CompareIgnore]
        [JsonIgnore]
        public IsdmConfigurationHeader IsdmConfigurationHeader
        {
            get;
            set;
        }


        public ICollection<IsdmConfigurationSystemContact> IsdmConfigurationSystemContacts
        {
            get;
            set;
        } = new List<IsdmConfigurationSystemContact>();
    }
}
