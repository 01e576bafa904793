/*
 * Internal-schema row pairing a UPN and an entity name with a nullable update timestamp.
 */
using System;
using WELDAVIK.DataModel.Domain.Attributes;

namespace WELDAVIK.DataModel.Old.V2_38.Internal;

[Schema(nameof(Internal))]
public class SyncTable
{
    public string Id { get; set; }
    public string Upn { get; set; }
    public string EntityName { get; set; }
    public DateTimeOffset? UpdatedAt { get; set; }
}
