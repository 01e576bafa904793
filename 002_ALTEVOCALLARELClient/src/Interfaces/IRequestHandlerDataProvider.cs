/*
 * Declares read-only string identifiers for the application, device, session, scope and client.
 */
namespace ALTEVO.CALLAREL.Client.Interfaces
{
    public interface IRequestHandlerDataProvider
    {
        string ApplicationId { get; }
        string DeviceId { get; }
        string SessionId { get; }
        string ScopeId { get; }
        string ClientId { get; }
    }
}
