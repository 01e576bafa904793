using ALTEVO.CALLAREL.Client.DataAccess;

namespace ALTEVO.CALLAREL.Client.DataModelLocal
{
    public class LocalServiceRequestItem : EntityData
    {
        public string ServiceRequestId { get; set; }
        public string Name { get; set; }
        public string Note { get; set; }
        /// <summary>
        /// Volume is stored as text, so parsing it and pairing it with VolumeUnitId falls to the
        /// reader.
        /// </summary>
        public string Volume { get; set; }
        public string MaterialId { get; set; }
        public string VolumeUnitId { get; set; }
    }
}
