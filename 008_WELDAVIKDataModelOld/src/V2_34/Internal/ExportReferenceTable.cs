/*
 * Links a process to an object, each identified by an id and a type, with an optional update time.
 * No constructor sets defaults.
 */
using System;

using WELDAVIK.DataModel.Domain.Attributes;

namespace WELDAVIK.DataModel.Old.V2_34.Internal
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
