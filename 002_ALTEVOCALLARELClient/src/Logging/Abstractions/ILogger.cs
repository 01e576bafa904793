/*
 * Minimal logging contract: report whether logging is enabled, and log an entry.
 */
namespace ALTEVO.CALLAREL.Client.Logging.Abstractions
{
    public interface ILogger
    {
        bool IsEnabled();

        void Log(ILogEntry logEntry);
    }
}
