/*
 * Internal-schema record of ERP-related identifiers: system guid, export routing type, and tenant,
 * scope, client, environment and customer ids. Created is non-nullable, so it holds
 * DateTimeOffset's default value when unset.
 */
using System;
using WELDAVIK.DataModel.Domain.Attributes;

namespace WELDAVIK.DataModel.Old.V2_38.Internal;

[Schema(nameof(Internal))]
public class ErpInfo
{
    public string Id { get; set; }
    public string ErpSystemGuid { get; set; }
    public string ExportRoutingType { get; set; }
    public string TenantId { get; set; }
    public string ScopeId { get; set; }
    public string ClientId { get; set; }
    public string EnvironmentId { get; set; }
    public string CustomerId { get; set; }
    public DateTimeOffset Created { get; set; }
}
