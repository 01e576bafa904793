/*
 * Pairs a message's metadata with its routing data; both start null.
 */
namespace WELDAVIK.DataModel.Domain.Data
{
    public class GedmMessageTransportContainer
    {
        public GedmMetadata GedmMetadataProperties { get; set; }
        public GedmRouting GedmRoutingProperties { get; set; }
    }
}
