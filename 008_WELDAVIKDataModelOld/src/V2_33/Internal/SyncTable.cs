/*
 * A row in the Internal schema that holds an id, a Upn and an entity name, plus a nullable update
 * time. It has no constructor, so every property starts null.
 */
using System;
using WELDAVIK.DataModel.Domain.Attributes;
namespace WELDAVIK.DataModel.Old.V2_33.Internal
{
    [Schema("Internal")]public class SyncTable
    {
    public string Id { get; set; }
    public string Upn { get; set; }
    public string EntityName { get; set; }
    public System.Nullable<System.DateTimeOffset> UpdatedAt { get; set; }
    }
}
