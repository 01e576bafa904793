/*
 * Internal-schema row that links a process id and type to an object id and type, with a nullable
 * update time. Unlike ErpInfo and SyncTable, it has no Id property.
 */
using System;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;

namespace WELDAVIK.DataModel.Old.V2_36.Internal
{
    [SchemaAttribute("Internal")]    
    public class ExportReferenceTable
    {        
        public string ProcessId { get; set; }

        public string ObjectId { get; set; }

        public string ObjectType { get; set; }
        public string ProcessType { get; set; }
        public DateTimeOffset? UpdatedAt { get; set; }
    }
}
