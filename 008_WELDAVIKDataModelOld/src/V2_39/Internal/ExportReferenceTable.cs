/*
 * Internal-schema record that links an exported object, given by ObjectId and ObjectType, to a
 * process, given by ProcessId and ProcessType. It also stores nullable update and export
 * timestamps and a nullable operation type for the object.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using System;
using WELDAVIK.DataModel.Domain.Enums;

namespace WELDAVIK.DataModel.Old.V2_39.Internal
{
    /// <summary>
    /// Classe per la sincronizzazione dati alla staging area e alla repository
    /// </summary>
    [Schema(SchemaAttribute.Internal)]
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
