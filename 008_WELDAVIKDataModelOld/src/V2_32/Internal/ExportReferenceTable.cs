/*
 * Internal-schema row that links a process, by id and type, to an object, by id and type, with a
 * nullable time of last update.
 */
using WELDAVIK.DataModel.Domain;
using WELDAVIK.DataModel.Domain.Attributes;
using System;

namespace WELDAVIK.DataModel.Old.V2_32.Internal
{
    [Schema("Internal")]
    public class ExportReferenceTable
    {
        public string ProcessId { get; set; }

        public string ObjectId { get; set; }

        public string ObjectType { get; set; }

        public string ProcessType { get; set; }

        public Nullable<DateTimeOffset> UpdatedAt { get; set; }
    }
}
