/*
 * Client identity plus UpnHash, without Upn; implemented by UserClientSync and RevokeClientUser.
 */
namespace WELDAVIK.Licensing.Shared.SyncData.Messages.Bases
{
    public interface IClientUserMessage
    {
        string ScopeId { get; set; }

        string EnvironmentId { get; set; }

        string TenantId { get; set; }

        string UpnHash { get; set; }

        string ClientId { get; set; }
    }
}
