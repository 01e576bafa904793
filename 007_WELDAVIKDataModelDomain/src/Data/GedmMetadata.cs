/*
 * Message metadata serialized by Newtonsoft.Json. The constructor sets the text fields to empty
 * and the operation to NotSet, while the request restriction, local payload id and both sequence
 * numbers stay null until assigned.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace WELDAVIK.DataModel.Domain.Data
{
    public class GedmMetadata
    {
        public GedmMetadata()
        {
            GedmMessageHeaderName = string.Empty;
            GedmOperation = GedmDataOperationKind.NotSet;
            GedmPartialMessage = false;
            GedmPayloadAttributeName = string.Empty;
            GedmVersion = string.Empty;
        }

        public DateTimeOffset? GedmDataRequestRestriction { get; set; }
        public GedmMetadataLocalReference GedmLocalPayloadId { get; set; }
        public string GedmMessageHeaderName { get; set; }

        /// <summary>
        /// Serialized as the member name, for example "U" instead of 2, and parsed back from that
        /// text.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public GedmDataOperationKind? GedmOperation { get; set; }

        public string GedmPayloadAttributeName { get; set; }
        public string GedmSequenceNumberExternal { get; set; }
        public string GedmSequenceNumberInternal { get; set; }
        public string GedmVersion { get; set; }
        public bool GedmPartialMessage { get; set; }
    }
}
