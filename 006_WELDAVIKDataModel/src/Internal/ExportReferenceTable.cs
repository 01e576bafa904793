/*
 * Internal row that links a process to an exported object by their ids and types, with nullable
 * update and export times and a nullable operation type.
 */
using System;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Enums;

namespace WELDAVIK.DataModel.Internal
{
    [Schema("Internal")]
    public class ExportReferenceTable
    {
        public string ProcessId { get; set; }
        public string ObjectId { get; set; }
        public string ObjectType { get; set; }
        public string ProcessType { get; set; }
        public DateTimeOffset? UpdatedAt { get; set; }
        public DateTimeOffset? ExportedAt { get; set; }
        public OperationType? ObjectOperationType { get; set; }
    }
}
