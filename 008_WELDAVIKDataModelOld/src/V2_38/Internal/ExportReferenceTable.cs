/*
 * Internal-schema row pairing a process and an object, each by id and type, with nullable update
 * and export timestamps and an optional OperationType for the object.
 */
using System;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Enums;

namespace WELDAVIK.DataModel.Old.V2_38.Internal;

[Schema(nameof(Internal))]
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
