/*
 * A plain record in the Internal schema with no base type or interface. It holds several ids and a
 * routing type. Created is not nullable, so it starts at DateTimeOffset's default value.
 */
using System;
using WELDAVIK.DataModel.Domain.Attributes;
namespace WELDAVIK.DataModel.Old.V2_33.Internal
{
    [Schema("Internal")]public class ErpInfo
    {
    public string Id { get; set; }
    public string ErpSystemGuid { get; set; }
    public string ExportRoutingType { get; set; }
    public string TenantId { get; set; }
    public string ScopeId { get; set; }
    public string ClientId { get; set; }
    public string EnvironmentId { get; set; }
    public System.DateTimeOffset Created { get; set; }
    }
}
