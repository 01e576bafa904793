/*
 * Routing data for a message, serialized with Newtonsoft.Json, where the three enum properties
 * travel as their names. The constructor fills most strings with empty text and sets priority to
 * Normal and direction to ERP. It leaves the metadata type, external application GUID and storage
 * URI null. ToString lists every property as one "Name: value," line.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Text;

namespace WELDAVIK.DataModel.Domain.Data
{
    public class GedmRouting
    {
        public GedmRouting()
        {
            GedmClientId = string.Empty;
            GedmClientTenantId = string.Empty;
            GedmExportRoutingType = string.Empty;
            GedmInternalInstanceGuid = string.Empty;
            GedmPriority = GedmRoutingPriority.Normal;
            // Qualified with the namespace because the bare name GedmRoutingDirection would
            // resolve to the nullable property declared below, not to the enum.
            GedmRoutingDirection = WELDAVIK.DataModel.Domain.Data.GedmRoutingDirection.ERP;
            GedmRoutingVersion = string.Empty;
            GedmScopeId = string.Empty;
            GedmTenantId = string.Empty;
            GedmCustomerId = string.Empty;
        }

        public string GedmClientId { get; set; }
        public string GedmClientTenantId { get; set; }
        public string GedmExternalApplicationGuid { get; set; }
        public string GedmInternalInstanceGuid { get; set; }

        /// <summary>
        /// StringEnumConverter writes names such as "Payload" instead of 1.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public GedmMetadataType? GedmMetadataType { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public GedmRoutingDirection? GedmRoutingDirection { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public GedmRoutingPriority? GedmPriority { get; set; }

        public string GedmRoutingVersion { get; set; }
        public string GedmScopeId { get; set; }

        public string GedmExportRoutingType { get; set; }

        public string GedmStorageURI { get; set; }

        public string GedmTenantId { get; set; }

        public string GedmCustomerId { get; set; }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            // Null strings concatenate as empty text, so a GedmStorageURI left null prints
            // "GedmStorageURI: ,".
            builder.AppendLine("GedmClientId: " + GedmClientId + ",");
            builder.AppendLine("GedmClientTenantId: " + GedmClientTenantId + ",");
            builder.AppendLine("GedmExternalApplicationGuid: " + GedmExternalApplicationGuid + ",");
            builder.AppendLine("GedmInternalInstanceGuid: " + GedmInternalInstanceGuid + ",");
            // string.Format renders a null argument as empty text, so an unset enum also shows
            // nothing after the colon.
            builder.AppendLine(string.Format("{0}: {1},", nameof(GedmMetadataType), GedmMetadataType));
            builder.AppendLine(string.Format("{0}: {1},", nameof(GedmRoutingDirection), GedmRoutingDirection));
            builder.AppendLine(string.Format("{0}: {1},", nameof(GedmPriority), GedmPriority));
            builder.AppendLine("GedmRoutingVersion: " + GedmRoutingVersion + ",");
            builder.AppendLine("GedmScopeId: " + GedmScopeId + ",");
            builder.AppendLine("GedmExportRoutingType: " + GedmExportRoutingType + ",");
            builder.AppendLine("GedmStorageURI: " + GedmStorageURI + ",");
            builder.AppendLine("GedmTenantId: " + GedmTenantId + ",");
            builder.AppendLine("GedmCustomerId: " + GedmCustomerId + ",");

            return builder.ToString();
        }
    }
}
