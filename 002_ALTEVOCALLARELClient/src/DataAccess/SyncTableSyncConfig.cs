/*
 * Per-table sync settings holding the sync mode, conflict resolution, connection rule, period
 * between syncs and pull options.
 */
using System;
using Microsoft.WindowsAzure.MobileServices.Sync;

namespace ALTEVO.CALLAREL.Client.DataAccess
{
	public class SyncTableSyncConfig
	{
		public SyncMode SyncMode { get; set; }
		public SyncConflictResolutionType SyncConflictResolution { get; set; }
		public SyncByConnectionType SyncByConnection { get; set; }
		public TimeSpan SyncPeriod { get; set; }
		public PullOptions PullOptions { get; set; }
	}
}
