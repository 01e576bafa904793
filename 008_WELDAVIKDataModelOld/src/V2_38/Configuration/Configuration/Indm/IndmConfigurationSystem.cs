/*
 * Abstract system record with a serial number, note, geo code and location link. It is also the
 * parent side of attachments through IndmDocuments. The constructor sets only the serial number to
 * empty. The location appears as IndmLocation and IndmLocationId, whose attribute names
 * IsdmConfigurationContact as the target type.
 */
using System.Collections.Generic;

using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_38.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_38.Generic;

using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_38.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    [CreateUpdate]
    [IsFiltered]
    public abstract class IndmConfigurationSystem : GedmResource, IConfigurationData
    {
        /// <summary>
        /// Starts as an empty List, so callers can add attachments without a null check. It is
        /// virtual, so a subclass can override it.
        /// </summary>
        public virtual ICollection<IndmConfigurationAttachment> IndmDocuments
        {
            get;
            set;
        } = new List<IndmConfigurationAttachment>();

        protected IndmConfigurationSystem()
        {
            IndmSerialNumber = string.Empty;
        }

        public string IndmGeoCode
        {
            get;
            set;
        }

        public GedmLocalReference IndmLocation
        {
            get;
            set;
        }

        public string IndmSerialNumber
        {
            get;
            set;
        }

        public string IndmNote
        {
            get;
            set;
        }

        [Reference(typeof(IsdmConfigurationContact))]
        [ExportIgnore]
        [CompareIgnore]
        public string IndmLocationId
        {
            get;
            set;
        }
    }
}
