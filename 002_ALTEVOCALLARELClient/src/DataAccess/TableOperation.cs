/*
 * Holds one queued offline table operation (kind, state, target table and item, version and queue
 * sequence) for listing pending operations.
 */
using Microsoft.WindowsAzure.MobileServices.Sync;

namespace ALTEVO.CALLAREL.Client.DataAccess
{
	public class TableOperation
	{
		public string Id { get; set; }
		public MobileServiceTableOperationKind Kind { get; set; }
		public MobileServiceTableOperationState State { get; set; }

		public string TableName { get; set; }

		public string ItemId { get; set; }

		public long Sequence { get; set; }

		public long Version { get; set; }
	}
}
