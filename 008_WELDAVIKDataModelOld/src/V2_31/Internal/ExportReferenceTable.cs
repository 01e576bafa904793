/*
 * Internal-schema record pairing a process id and type with an object id and type, plus update
 * time.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using System;

namespace WELDAVIK.DataModel.Old.V2_31.Internal
{
	[Schema("Internal")]
	public class ExportReferenceTable
	{
		public string ProcessId { get; set; }
		public string ObjectId { get; set; }
		public string ObjectType { get; set; }
		public string ProcessType { get; set; }
		public DateTimeOffset? UpdatedAt { get; set; }
	}
}
