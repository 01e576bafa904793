/*
 * Internal-schema row holding an Id, a Upn, an entity name and a nullable update time.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using System;

namespace WELDAVIK.DataModel.Old.V2_37.Internal
{
    [Schema(GedmSchemaName.Internal)]
    public class SyncTable
    {
        public string Id { get; set; }
        public string Upn { get; set; }
        public string EntityName { get; set; }
        public DateTimeOffset? UpdatedAt { get; set; }
    }
}
