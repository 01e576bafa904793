/*
 * Internal-schema record linking an ERP system guid and export routing type to tenant, scope,
 * client and environment ids, with a creation time.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using System;

namespace WELDAVIK.DataModel.Old.V2_31.Internal
{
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
		public DateTimeOffset Created { get; set; }
	}
}
