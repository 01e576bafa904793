namespace WELDAVIK.Discovery.Shared
{
    /// <summary>
    /// Represents client to ADApp which provides customer access to tenant
    /// </summary>
    public class CustomerClientSync
    {
        public string CustomerId { get; set; }
        public string ScopeId { get; set; }
        public string ClientId { get; set; }
        /// <summary>
        /// CustomerClientId is the only field without a counterpart in CustomerClient.
        /// </summary>
        public string CustomerClientId { get; set; }
    }
}
