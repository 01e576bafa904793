/*
 * A minimal analytic log entry: it holds an event name and an optional property map, and its
 * protected virtual Dispose(bool) is the hook a derived type overrides to do work.
 */
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using System;
using System.Collections.Generic;

namespace ALTEVO.CALLAREL.Client.Logging
{
    public class AnalyticLogEntry : IAnalyticLogEntry
    {
        #region Properties

        public string Name { get; protected set; }

        public IDictionary<string, string> Properties { get; protected set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Internal, so entries are created only inside this assembly; when no map is given,
        /// Properties stays null.
        /// </summary>
        internal AnalyticLogEntry(string name, IDictionary<string, string> properties = null) 
        {
            Name = name;
            Properties = properties;
        }

        #endregion

        #region Dispose

        protected virtual void Dispose(bool disposing)
        {
            // nothing to do here
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
