/*
 * A row in the Internal schema that pairs a process id and type with an object id and type. It has
 * no Id property and implements no interface. UpdatedAt starts null.
 */
using System;
using WELDAVIK.DataModel.Domain.Attributes;
namespace WELDAVIK.DataModel.Old.V2_33.Internal
{
    [Schema("Internal")]public class ExportReferenceTable
    {
    public string ProcessId { get; set; }
    public string ObjectId { get; set; }
    public string ObjectType { get; set; }
    public string ProcessType { get; set; }
    public System.Nullable<System.DateTimeOffset> UpdatedAt { get; set; }
    }
}
