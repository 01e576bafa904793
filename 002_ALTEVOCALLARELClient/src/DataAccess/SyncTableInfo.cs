/*
 * Holds a diagnostic snapshot of one table's sync state: its record count, last sync,
 * configuration, pending operations and errors. ToString renders the snapshot as multi-line text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.WindowsAzure.MobileServices.Sync;

namespace ALTEVO.CALLAREL.Client.DataAccess
{
	public class SyncTableInfo
	{
		public string TableName { get; set; }
		public DateTimeOffset? LastSync { get; set; }
		public TimeSpan LastSyncDuration { get; set; }
		public List<TableOperation> Operations { get; set; }
		public List<MobileServiceTableOperationError> Errors { get; set; }
		public SyncTableSyncConfig SyncConfig { get; set; }
		public int? RecordsCount { get; set; }

		public override string ToString ()
		{
			StringBuilder syncInfoSb = new StringBuilder();

			// A null RecordsCount prints "Error during calculation"; "n0" adds group separators
			// for the current culture, e.g. 12345 prints as "12,345" in en-US.
			syncInfoSb.Append(TableName + " | Records: " + (RecordsCount?.ToString("n0") ?? "Error during calculation"));
			syncInfoSb.AppendLine();
			syncInfoSb.Append("LastSync: " + LastSync.ToString() + " | LastSyncDuration: " + LastSyncDuration.TotalSeconds.ToString() + " sec");
			syncInfoSb.AppendLine();
			syncInfoSb.Append("Sync configuration: ");
			// Requires SyncConfig and its PullOptions to be set; otherwise this line throws
			// NullReferenceException.
			syncInfoSb.Append("SyncMode: " + SyncConfig.SyncMode.ToString() + " | SyncConflictResolution: " + SyncConfig.SyncConflictResolution.ToString() + " | SyncByConnection: " + SyncConfig.SyncByConnection.ToString() + " | SyncPeriod: " + SyncConfig.SyncPeriod.TotalMinutes.ToString() + " min | MaxPageSize: " + SyncConfig.PullOptions.MaxPageSize.ToString());
			syncInfoSb.AppendLine();
			if (Operations != null && Operations.Count > 0)
			{
				syncInfoSb.Append("Pending operations");
				syncInfoSb.AppendLine();
				syncInfoSb.Append("Kind | State | ItemId | Version | Sequence");
				syncInfoSb.AppendLine();
				// Pending operations are printed in ascending Sequence order, which can differ
				// from their order in the list.
				foreach (var operation in Operations.OrderBy(t => t.Sequence))
				{
					syncInfoSb.Append(operation.Kind.ToString() + " | " + operation.State.ToString() + " | " + operation.ItemId + " | " + operation.Version.ToString() + " | " + operation.Sequence.ToString());
					syncInfoSb.AppendLine();
				}
			}
			else
			{
				syncInfoSb.Append("Pending operations = 0");
				syncInfoSb.AppendLine();
			}

			if (Errors != null && Errors.Count > 0)
			{
				syncInfoSb.Append("Sync errors");
				syncInfoSb.AppendLine();
				// Error numbering starts at 1 because i is incremented before it is printed.
				int i = 0;
				foreach (var error in Errors)
				{
					i++;

					syncInfoSb.Append("Error no:" + i.ToString());
					syncInfoSb.Append("OperationKind: " + error.OperationKind.ToString());
					syncInfoSb.AppendLine();
					syncInfoSb.Append("Handled: " + error.Handled.ToString());
					syncInfoSb.AppendLine();
					syncInfoSb.Append("HTTP status code: " + error.Status.ToString());
					syncInfoSb.AppendLine();
					// A null Result or Item prints as an empty value after its label.
					syncInfoSb.Append("Response: " + error.Result?.ToString());
					syncInfoSb.AppendLine();
					syncInfoSb.Append("Raw response: " + error.RawResult);
					syncInfoSb.AppendLine();
					syncInfoSb.Append("Item: " + error.Item?.ToString());
					syncInfoSb.AppendLine();
				}
			}
			else
			{
				syncInfoSb.Append("Sync errors = 0");
				syncInfoSb.AppendLine();
			}

			return syncInfoSb.ToString();
		}
	}
}
