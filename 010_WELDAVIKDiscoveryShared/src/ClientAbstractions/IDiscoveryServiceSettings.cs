namespace WELDAVIK.Discovery.Shared.ClientAbstractions
{
    /// <summary>
    /// Configurations for Discovery service client.
    /// </summary>
    public interface IDiscoveryServiceSettings
    {
        /// <summary>
        /// Base address of the discovery service, kept as a string.
        /// </summary>
        string DiscoveryServiceUri { get; }

        /// <summary>
        /// Identifier of the service's AD application, spelled as declared.
        /// </summary>
        string DiscoverServiceAdAppId { get; }
    }
}
