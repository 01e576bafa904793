using FluentResults;

using System.Collections.Generic;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    /// <summary>
    /// Reason indicating that multiple warehouses containing the material are available.
    /// </summary>
    public class MultipleMaterialWarehousesAvailableReason : IReason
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
