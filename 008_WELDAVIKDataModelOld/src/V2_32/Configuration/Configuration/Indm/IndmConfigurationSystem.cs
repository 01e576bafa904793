/*
 * Abstract, filtered configuration system with a location reference, geo code, serial number and
 * note, and a collection of attachments. The serial number starts empty. IndmDocuments starts as
 * an empty list, so a new instance can add documents without a null check. Each attachment points
 * back here through its IndmConfigurationSystemId.
 */
using System.Collections.Generic;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_32.Generic;

namespace WELDAVIK.DataModel.Old.V2_32.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    [CreateUpdate]
    [IsFiltered]
    public abstract class IndmConfigurationSystem : GedmResource
    {
        protected IndmConfigurationSystem()
        {
            IndmSerialNumber = string.Empty;
        }

        public string IndmGeoCode { get; set; }

        public GedmLocalReference IndmLocation { get; set; }

        public string IndmSerialNumber { get; set; }

        public virtual ICollection<IndmConfigurationAttachment> IndmDocuments { get; set; } = new List<IndmConfigurationAttachment>();

        public string IndmNote { get; set; }

        /// <summary>
        /// Id that goes with the IndmLocation reference, marked ExportIgnore(true) and
        /// CompareIgnore.
        /// </summary>
        [ExportIgnore(true)]
        [CompareIgnore]
        public string IndmLocationId { get; set; }
    }
}
