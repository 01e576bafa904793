/*
 * Client identity within scope, environment and tenant, implemented by ClientBase and
 * RevokeClientTenant.
 */
namespace WELDAVIK.Licensing.Shared.SyncData.Messages.Bases
{
    public interface IClientTenantMessage
    {
        string ScopeId { get; set; }

        string EnvironmentId { get; set; }

        string TenantId { get; set; }

        string ClientId { get; set; }
    }
}
