using WELDAVIK.Discovery.Shared;
using System.Collections.Generic;
using System.Threading.Tasks;
using Environment=WELDAVIK.Discovery.Shared.Environment;


namespace WELDAVIK.Discovery.Shared.ClientAbstractions
{
    /// <summary>
    /// Adds lookups that take no environment on top of the per-environment basic client.
    /// </summary>
    public interface IDiscoveryServiceClient : IDiscoveryServiceClientBasic
    {
        /// <summary>
        /// Get all applications.
        /// </summary>
        Task<ICollection<Application>> GetAllApplicationsAsync();

        /// <summary>
        /// Get one application.
        /// </summary>
        /// <param name="applicationId">Application identifier.</param>
        Task<Application> GetApplicationAsync(string applicationId);
    }

    /// <summary>
    /// Minimal contract; every query except the customer lookups is scoped by an environment id.
    /// </summary>
    public interface IDiscoveryServiceClientBasic
    {
        /// <summary>
        /// Get all environments.
        /// </summary>
        Task<ICollection<Environment>> GetEnvironmentsAsync();

        /// <summary>
        /// Get all applications for environment.
        /// </summary>
        /// <param name="environmentId">Environment identifier.</param>
        Task<ICollection<Application>> GetAllApplicationsAsync(string environmentId);

        /// <summary>
        /// Get applications for environment filtered by identifiers.
        /// </summary>
        /// <param name="environmentId">Environment identifier.</param>
        /// <param name="applicationsIds">List of application identifiers.</param>
        Task<ICollection<Application>> GetApplicationsAsync(string environmentId, ICollection<string> applicationsIds);

        /// <summary>
        /// Get application by identifier for environment.
        /// </summary>
        /// <param name="environmentId">Environment identifier.</param>
        /// <param name="applicationId">Application identifier.</param>
        Task<Application> GetApplicationAsync(string environmentId, string applicationId);

        /// <summary>
        /// Resolve customer by tenant.
        /// </summary>
        /// <param name="tenantId">Tenant identifier.</param>
        Task<TenantCustomer> ResolveCustomerAsync(string tenantId);

        /// <summary>
        /// Resolve customer by user for tenant.
        /// </summary>
        /// <param name="userName">User name.</param>
        Task<TenantCustomer> ResolveCustomerForUserAsync(string userName);

        /// <summary>
        /// Resolve customer access client by customer and tenant, application scope and client.
        /// </summary>
        Task<string> ResolveCustomerClientAsync(string customerId, string scopeId, string clientId);

        /// <summary>
        /// Resolve customer client by identifier.
        /// </summary>
        Task<CustomerClient> ResolveCustomerScopeClientIdAsync(string customerScopeClientId);
    }
}
