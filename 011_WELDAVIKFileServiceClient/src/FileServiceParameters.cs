/*
 * Holds a read-only ScopeId and ClientId, which the container SAS URI methods insert into their
 * request query strings.
 */
namespace WELDAVIK.FileService.Client
{
    public class FileServiceParameters
    {
        public readonly string ScopeId;
        public readonly string ClientId;

        public FileServiceParameters(string scopeId, string clientId)
        {
            ScopeId = scopeId;
            ClientId = clientId;
        }
    }
}
