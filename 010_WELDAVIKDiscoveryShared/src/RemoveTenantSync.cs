using System;

namespace WELDAVIK.Discovery.Shared
{
    /// <summary>
    /// Represents tenant state updates
    /// </summary>
    public class RemoveTenantSync: ITenantSync
    {
        /// <summary>
        /// Removal needs only the tenant id, unlike TenantSync which also carries CustomerId.
        /// </summary>
        public Guid TenantId { get; set; }
    }
}
