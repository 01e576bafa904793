using System;

namespace WELDAVIK.Discovery.Shared
{
    /// <summary>
    /// Represents tenant state updates
    /// </summary>
    public interface ITenantSync
    {
        /// <summary>
        /// Settable so both add and remove tenant messages share one shape.
        /// </summary>
        Guid TenantId { get; set; }
    }
}
