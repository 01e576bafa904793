/*
 * A logger whose IsEnabled returns false, so LoggingMachine skips it; Log formats every field of
 * an entry into one pipe-separated line.
 */
using System;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;

namespace ALTEVO.CALLAREL.Client.Logging
{
    public class DebugLogger : ILogger
    {
        public bool IsEnabled()
        {
            return false;
        }

        public void Log(ILogEntry loggedEvent)
        {
            var output = $"{loggedEvent.Type} | {loggedEvent.Level} | {loggedEvent.Priority} | "
                         + $" {loggedEvent.Name} | {loggedEvent.Message} |  {loggedEvent.Details} | {loggedEvent.UserMessage} | {loggedEvent.Exception}";
        }
    }
}
