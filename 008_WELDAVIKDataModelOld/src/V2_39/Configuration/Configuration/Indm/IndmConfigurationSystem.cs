/*
 * Abstract system resource on GedmResource, marked IsFiltered, holding serial number, geo code,
 * note and a location link, plus a list of IndmConfigurationAttachment documents.
 * IndmConfigurationAttachment points back here through IndmConfigurationSystemId, whose
 * Relationship names IndmDocuments.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_39.Generic;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_39.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    [CreateUpdate]
    [IsFiltered]
    public abstract class IndmConfigurationSystem : GedmResource,
        IConfigurationData
    {
        /// <summary>
        /// Virtual and initialized to an empty list, so a new system has no documents rather than
        /// null.
        /// </summary>
        public virtual ICollection<IndmConfigurationAttachment> IndmDocuments { get; set; }
            = new List<IndmConfigurationAttachment>();

        protected IndmConfigurationSystem()
        {
            // Only the serial number is set; IndmGeoCode, IndmNote, IndmLocation and
            // IndmLocationId start null.
            IndmSerialNumber = string.Empty;
        }

        public string IndmGeoCode
        {
            get; set;
        }

        public GedmLocalReference IndmLocation
        {
            get; set;
        }

        public string IndmSerialNumber
        {
            get; set;
        }

        public string IndmNote
        {
            get;
            set;
        }

        [ExportIgnore]
        [CompareIgnore]
        [Reference(typeof(Isdm.IsdmConfigurationContact))]
        public string IndmLocationId { get; set; }
    }
}
