/*
 * Links a customer, by Guid rather than the string used in CustomerClientSync, to a client
 * identifier within one scope; properties stay settable after either constructor.
 */
using System;

namespace WELDAVIK.Discovery.Shared
{
    public class CustomerClient
    {
        public CustomerClient()
        {
        }

        public CustomerClient(Guid customerId, string scopeId, string clientId)
        {
            CustomerId = customerId;
            ScopeId = scopeId;
            ClientId = clientId;
        }

        public Guid CustomerId { get; set; }
        public string ScopeId { get; set; }
        public string ClientId { get; set; }
    }
}
