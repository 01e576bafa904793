using System;

namespace WELDAVIK.Discovery.Shared
{
    /// <summary>
    /// Represents a mapping from Tenant to Customer
    /// </summary>
    public class TenantCustomer
    {
        /// <summary>
        /// Parameterless constructor allows deserialization with property setters.
        /// </summary>
        public TenantCustomer() {}

        public TenantCustomer(Guid tenantId, Guid customerId)
        {
            TenantId = tenantId;
            CustomerId = customerId;
        }

        /// <summary>
        /// Default Guid values remain Guid.Empty when not assigned.
        /// </summary>
        public Guid TenantId { get; set; }
        public Guid CustomerId { get; set; }
    }
}
