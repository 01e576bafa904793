/*
 * Holds the dependencies the three concrete loggers need and builds the loggers on request, so
 * LoggingMachine can obtain its sinks without knowing their constructors. Each Create call returns
 * a new instance. The connectivity and environment services go to the App Center logger, and the
 * environment service and event aggregator go to the string buffer logger.
 */
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Interfaces;
using Prism.Events;
using System;
using Xamarin.Essentials.Interfaces;

namespace ALTEVO.CALLAREL.Client.Logging
{
    public class LoggerFactory : ILoggerFactory
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly ILocalEnvironmentService _localEnvironmentService;
        private readonly IConnectivity _connectivity;

        /// <summary>
        /// All three dependencies are required; a null one throws ArgumentNullException here rather
        /// than when a logger is created.
        /// </summary>
        public LoggerFactory(
            ILocalEnvironmentService localEnvironmentService,
            IConnectivity connectivity,
            IEventAggregator eventAggregator)
        {
            _connectivity = connectivity ?? throw new ArgumentNullException(nameof(connectivity));
            _eventAggregator = eventAggregator ?? throw new ArgumentNullException(nameof(eventAggregator));
            _localEnvironmentService = localEnvironmentService ?? throw new ArgumentNullException(nameof(localEnvironmentService));
        }

        public IAnalyticLogger CreateAppCenterLogger()
        {
            return new AppCenterLogger(_connectivity, _localEnvironmentService);
        }

        public ILogger CreateDebugLogger()
        {
            return new DebugLogger();
        }

        public IAnalyticLogger CreateStringBufferLogger()
        {
            return new StringBufferLogger(_localEnvironmentService, _eventAggregator);
        }
    }
}
