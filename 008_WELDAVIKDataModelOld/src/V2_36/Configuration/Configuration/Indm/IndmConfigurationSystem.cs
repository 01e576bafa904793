/*
 * Abstract system resource, marked IsFiltered, with location, geo code, serial number and note.
 * Only the serial number starts as empty text.
 */
using System.Collections.Generic;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_36.Generic;

namespace WELDAVIK.DataModel.Old.V2_36.Configuration.Configuration.Indm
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
        public string IndmNote { get; set; }

        [ExportIgnore]
        [CompareIgnore]
        public string IndmLocationId { get; set; }

        /// <summary>
        /// Virtual and preset to an empty list, so a new system has no documents but never a null
        /// collection. Attachments link back through their IndmConfigurationSystemId.
        /// </summary>
        public virtual ICollection<IndmConfigurationAttachment> IndmDocuments { get; set; } = new List<IndmConfigurationAttachment>();
    }
}
