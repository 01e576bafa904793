using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using System;

namespace WELDAVIK.DataModel.Old.V2_39.Internal
{
    /// <summary>
    /// Erp Info class, per comunicare con il resource erpinfo della APP.
    /// </summary>
    [Schema(SchemaAttribute.Internal)]
    public class ErpInfo
    {
        /// <summary>
        /// Id web esportazione
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Id Erp dell'esportazione
        /// </summary>
        public string ErpSystemGuid { get; set; }

        /// <summary>
        /// Tipo di esportazione ODC o NEXT
        /// </summary>
        public string ExportRoutingType { get; set; }

        /// <summary>
        /// Id tenant
        /// </summary>
        public string TenantId { get; set; }

        /// <summary>
        /// Id dello scope
        /// </summary>
        public string ScopeId { get; set; }

        /// <summary>
        /// Id del cliente ERP
        /// </summary>
        public string ClientId { get; set; }

        /// <summary>
        /// Id environment erp
        /// </summary>
        public string EnvironmentId { get; set; }

        /// <summary>
        /// Id del cliente web
        /// </summary>
        public string CustomerId { get; set; }

        /// <summary>
        /// Data di creazione dell'info erp
        /// </summary>
        public DateTimeOffset Created { get; set; }
    }
}
