/*
 * Exposes identifiers attached to outgoing requests: a fixed application id, the session id from
 * app constants, and device, scope and client ids read from the current local environment on each
 * access.
 */
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using Microsoft.Extensions.Logging;
using Prism.Events;
using System;

namespace ALTEVO.CALLAREL.Client.Services
{
    public class RequestHandlerDataProvider : IRequestHandlerDataProvider
    {
        private readonly ILocalEnvironmentService _localEnvironmentService;

        public RequestHandlerDataProvider(ILocalEnvironmentService localEvironmentService)
        {
            _localEnvironmentService = localEvironmentService ?? throw new ArgumentNullException(nameof(localEvironmentService));
        }

        public string ApplicationId => "00000000-0000-0000-0000-000000000000";
        /// <summary>
        /// These three return null when no current environment is set, instead of throwing.
        /// </summary>
        public string DeviceId => _localEnvironmentService.CurrentEnvironment?.DeviceAppId;
        public string SessionId => AppConstants.SessionId;
        public string ScopeId => _localEnvironmentService.CurrentEnvironment?.Scope.Id;
        public string ClientId => _localEnvironmentService.CurrentEnvironment?.Client.Id;
    }
}
