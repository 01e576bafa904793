/*
 * Builds file-service parameters from the scope id and client id held by the request-handler data
 * provider.
 */
using ALTEVO.CALLAREL.Client.Interfaces;
using WELDAVIK.FileService.Client;

namespace ALTEVO.CALLAREL.Client.Services
{
    public class FileServiceParamProvider : IFileServiceParamProvider
    {
        private readonly IRequestHandlerDataProvider _requestHandlerDataProvider;

        public FileServiceParamProvider(IRequestHandlerDataProvider requestHandlerDataProvider)
        {
            _requestHandlerDataProvider = requestHandlerDataProvider;
        }

        /// <summary>
        /// A new object is built on each call, so it carries the provider's ids as they are at call
        /// time.
        /// </summary>
        public FileServiceParameters GetParameters()
        {
            return new FileServiceParameters(_requestHandlerDataProvider.ScopeId, _requestHandlerDataProvider.ClientId);
        }
    }
}
