using System;

namespace WELDAVIK.Discovery.Shared
{
    /// <summary>
    /// Represents tenant state updates
    /// </summary>
    public class TenantSync: ITenantSync
    {
        /// <summary>
        /// Carries the owning customer so the tenant-to-customer mapping can be updated.
        /// </summary>
        public Guid TenantId { get; set; }
        public Guid CustomerId { get; set; }
    }
}
