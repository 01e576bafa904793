namespace WELDAVIK.DataModel.Old.V2_35.Internal
{
    using System;
    using WELDAVIK.DataModel.Domain.Attributes;

    /// <summary>
    /// Represents the export configuration table data model.
    /// </summary>
    [Schema("Internal")]
    public class ErpInfo
    {
        /// <summary>Gets or sets the Id .</summary>
        public string Id { get; set; }

        /// <summary>Gets or sets the session key to export to .</summary>
        public string ErpSystemGuid { get; set; }

        /// <summary>Gets or sets the configuration type .</summary>
        public string ExportRoutingType { get; set; }
        
        /// <summary>
        /// Gets or sets the TenantId.
        /// </summary>
        public string TenantId { get; set; }

        /// <summary>
        /// Gets or sets the ScopeId.
        /// </summary>
        public string ScopeId { get; set; }

        /// <summary>
        /// Gets or sets the ClientId.
        /// </summary>
        public string ClientId { get; set; }
        
        /// <summary>
        /// Gets or sets the EnvironmentId.
        /// </summary>
        public string EnvironmentId { get; set; }

        /// <summary>
        /// Gets or sets the CustomerId.
        /// </summary>
        public string CustomerId { get; set; }

        /// <summary>
        /// Gets or sets the created date .</summary>
        public DateTimeOffset Created { get; set; }
    }
}
