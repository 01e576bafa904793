/*
 * Three string identifiers for one entity, all null until assigned.
 */
namespace WELDAVIK.DataModel.Domain.Data
{
    public class GedmMetadataLocalReference
    {
        public string GedmEntityType { get; set; }
        public string GedmLocalId { get; set; }
        public string GedmGlobalId { get; set; }
    }
}
