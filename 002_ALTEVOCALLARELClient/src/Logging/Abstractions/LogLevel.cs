namespace ALTEVO.CALLAREL.Client.Logging.Abstractions
{
    public enum LogLevel
    {
        /// <summary>
        /// Ordered from least to most severe, so comparisons by value follow severity.
        /// </summary>
        Trace, Debug, Information, Warning, Error, Critical
    }

    /// <summary>
    /// Priority slouží k tomu, aby se správně tiskly logy v závislosti na jejich důležitosti.
    /// </summary>
    public enum LogPriority
    {
        /// <summary>
        /// High is declared before Medium and Low, so a larger value means lower importance, unlike
        /// LogLevel.
        /// </summary>
        None,
        High,
        Medium,
        Low
    }

    public enum LogType
    {
        Activity, Counter, Event
    }
}
