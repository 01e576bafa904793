/*
 * Scope, environment and tenant ids, implemented by ScopeBase and RevokeScopeTenant.
 */
namespace WELDAVIK.Licensing.Shared.SyncData.Messages.Bases
{
    public interface IScopeTenantMessage
    {
        string ScopeId { get; set; }

        string EnvironmentId { get; set; }

        string TenantId { get; set; }
    }
}
