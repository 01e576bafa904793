/*
 * Abstract attachment base for service requests, derived from GedmResource. It adds a creator id,
 * a file URI, a note and two enums for type and usage. Its constructor runs after the GedmObject
 * defaults and sets the three strings to empty and the enums to Template and External, so a fresh
 * attachment has no null text fields of its own. Both enums are written to JSON by member name.
 */
using WELDAVIK.DataModel.Domain;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Enums;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_32.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_32.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_32.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace WELDAVIK.DataModel.Old.V2_32.ServiceRequest.ServiceRequest.Indm
{
    [Schema("ServiceRequest")]
    [CreateUpdate]
    public abstract class IndmServiceRequestAttachment : GedmResource
    {
        /// <summary>
        /// Der Ersteller des Attachments.
        /// </summary>
        public string IndmCreatorId { get; set; }

        /// <summary>
        /// Der URI zur Datei.
        /// </summary>
        public string IndmFileURI { get; set; }

        /// <summary>
        /// Bemerkung.
        /// Index 7.
        /// </summary>
        public string IndmNote { get; set; }

        /// <summary>
        /// Index 3.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmAttachmentType IndmType { get; set; }
        /// <summary>
        /// Index 5.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmAttachmentUsageType IndmUsageType { get; set; }
        #region Standard constructors

        /// <summary>
        /// Pflicht leerer Konstruktor bei gleichzeitig vorhandenen Konstruktoren mit Variablen.
        /// </summary>
        protected IndmServiceRequestAttachment()
        {
            // Unlike IndmServiceRequestItem, which leaves its note null, the note here starts
            // empty.
            IndmCreatorId = string.Empty;
            IndmFileURI = string.Empty;
            IndmNote = string.Empty;
            // New attachments are typed Template until this is changed.
            IndmType = IndmAttachmentType.Template;
            // Usage defaults to External.
            IndmUsageType = IndmAttachmentUsageType.External;
        }

        #endregion
    }
}
