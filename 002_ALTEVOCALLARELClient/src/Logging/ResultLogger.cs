using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using FluentResults;
using System;

namespace ALTEVO.CALLAREL.Client.Logging
{
    /// <summary>
    /// Turns the reasons and successes in a FluentResults result into log entries, using the
    /// context as the event name.
    /// </summary>
    public class ResultLogger : IResultLogger
    {
        IAnalyticLogger _logger;

        public ResultLogger(IAnalyticLogger logger)
        {
            Ensure.NotNull(logger);

            _logger = logger;
        }

        public void Log(string context, ResultBase result)
        {
            // Each error's Reasons are logged separately, or the error itself when it has no
            // Reasons. Reasons that carry an exception go to
            // crash reporting at High priority, and the rest are logged as Error events at Medium
            // priority.
            foreach (var error in result.Errors)
            {
                foreach (var innererror in error.Reasons.Count > 0 ? error.Reasons : new System.Collections.Generic.List<IError> { error })
                {
                    if (innererror is ExceptionalError exceptionalError)
                    {
                        _logger.Log(context, exceptionalError.Message, exceptionalError.Exception, LogPriority.High);
                    }
                    else
                    {
                        _logger.Log(name: context, message: innererror.Message, logType: LogType.Event, logLevel: LogLevel.Error, logPriority: LogPriority.Medium);
                    }
                }
            }

            foreach (var success in result.Successes)
            {
                _logger.Log(name: context, message: success.Message, logType: LogType.Event, logLevel: LogLevel.Information, logPriority: LogPriority.Medium);
            }
        }

        public void Log(string context, string content, ResultBase result, Microsoft.Extensions.Logging.LogLevel logLevel)
        {
            // Only a null content is supported. Any other content throws.
            if (content is null)
            {
                Log(context, result);
                return;
            }

            throw new NotImplementedException("Join together 'context' and 'content' string in ResultLogger.Log(string context, string content, ResultBase result, Microsoft.Extensions.Logging.LogLevel logLevel)");
        }

        /// <summary>
        /// The type argument and the log level are ignored, and the content is used as the event
        /// name.
        /// </summary>
        public void Log<TContext>(string content, ResultBase result, Microsoft.Extensions.Logging.LogLevel logLevel)
        {
            /*
             * The context is not processed since we already have name.
             */
            Log(content, result);
        }
    }
}
