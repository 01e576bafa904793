/*
 * Plain Internal-schema record of an ERP system's identifiers, its export routing type and a
 * creation time. It has no constructor or interface.
 */
using WELDAVIK.DataModel.Domain;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using System;

namespace WELDAVIK.DataModel.Old.V2_32.Internal
{
    /// <summary>
    /// Die Datenstruktur des Erp-Systems.
    /// </summary>
    [Schema("Internal")]
    public class ErpInfo
    {
        public string Id { get; set; }

        public string ErpSystemGuid { get; set; }

        public string ExportRoutingType { get; set; }

        public string TenantId { get; set; }

        public string ScopeId { get; set; }

        public string ClientId { get; set; }

        public string EnvironmentId { get; set; }

        /// <summary>
        /// Not nullable, so an unset value is default(DateTimeOffset), which is
        /// DateTimeOffset.MinValue.
        /// </summary>
        public DateTimeOffset Created { get; set; }
    }
}
