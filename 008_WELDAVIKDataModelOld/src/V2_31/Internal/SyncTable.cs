/*
 * Internal-schema record holding Id, Upn and entity name strings plus a nullable update timestamp.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using System;

namespace WELDAVIK.DataModel.Old.V2_31.Internal
{
	[Schema("Internal")]
	public class SyncTable
	{
		public string          Id         { get; set; }
		public string          Upn        { get; set; }
		public string          EntityName { get; set; }
		public DateTimeOffset? UpdatedAt  { get; set; }
	}
}
