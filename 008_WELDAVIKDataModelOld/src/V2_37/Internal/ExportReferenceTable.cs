/*
 * Internal-schema row that pairs a process id and type with an object id and type, plus a nullable
 * update time. It has no Id property.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using System;

namespace WELDAVIK.DataModel.Old.V2_37.Internal
{
    [Schema(GedmSchemaName.Internal)]
    public class ExportReferenceTable
    {
        public string ProcessId { get; set; }
        public string ObjectId { get; set; }
        public string ObjectType { get; set; }
        public string ProcessType { get; set; }
        public DateTimeOffset? UpdatedAt { get; set; }
    }
}
