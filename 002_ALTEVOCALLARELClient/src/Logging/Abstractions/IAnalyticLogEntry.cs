/*
 * Describes a disposable analytic log entry with a name and a string property dictionary.
 */
using System;
using System.Collections.Generic;

namespace ALTEVO.CALLAREL.Client.Logging.Abstractions
{
    public interface IAnalyticLogEntry : IDisposable
    {
        string Name { get; }
        IDictionary<string, string> Properties { get; }
    }
}
