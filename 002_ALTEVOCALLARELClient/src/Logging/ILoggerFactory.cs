/*
 * Creates three loggers: App Center and string-buffer analytic loggers, and a plain debug logger.
 */
using ALTEVO.CALLAREL.Client.Logging.Abstractions;

namespace ALTEVO.CALLAREL.Client.Logging
{
    public interface ILoggerFactory
    {
        IAnalyticLogger CreateAppCenterLogger();

        ILogger CreateDebugLogger();

        IAnalyticLogger CreateStringBufferLogger();
    }
}
