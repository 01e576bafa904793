using FluentResults;

using System.Collections.Generic;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    /// <summary>
    /// Reason indicating that multiple batches of the material are available.
    /// </summary>
    public class MultipleMaterialBatchesAvailableReason : IReason
    {
        /// <summary>
        /// Message returned by the reason.
        /// </summary>
        public string Message { get; }

        /// <summary>
        /// Metadata of this reason.
        /// </summary>
        public Dictionary<string, object> Metadata { get; }
    }
}
