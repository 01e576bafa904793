/*
 * Scope ids plus UpnHash, implemented by UserScopeSync and RevokeScopeUser.
 */
namespace WELDAVIK.Licensing.Shared.SyncData.Messages.Bases
{
    public interface IScopeUserMessage
    {
        string ScopeId { get; set; }

        string EnvironmentId { get; set; }

        string TenantId { get; set; }

        string UpnHash { get; set; }
    }
}
