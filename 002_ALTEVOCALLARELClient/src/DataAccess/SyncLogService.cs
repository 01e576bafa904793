/*
 * Keeps per-table sync bookkeeping (start, end and highest known update time) as rows in the local
 * SyncLog store, keyed by table name. It also decides whether a table has changed on the server by
 * comparing the stored MaxUpdatedAt with timestamps fetched from the backend's "SyncTable" API.
 * Those timestamps are held in a static cache shared by every instance and refreshed at most once
 * per SyncPeriodMinutes. IsAnyChangeInData refreshes the cache before comparing, and
 * SetSyncLogAsync reads the same cache, so what it records depends on earlier refreshes.
 */
using ALTEVO.CALLAREL.Client.DataModelLocal;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using Microsoft.WindowsAzure.MobileServices.Sync;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials.Interfaces;

namespace ALTEVO.CALLAREL.Client.DataAccess
{
	public class SyncLogService : ISyncLogService
	{
		private readonly IAppDataContext _dataContext;
		private readonly IAnalyticLogger _logger;
		private readonly Lazy<IConnectivity> _connectivity;
		private readonly Lazy<IMobileServiceClientFactory> _clientFactory;
		private readonly Lazy<IApplicationSettings> _settings;
		/// <summary>
		/// Used both as the backend API name and as the key in _backendSyncTable that holds the
		/// time of the last successful refresh, not a table's change time.
		/// </summary>
		private const string SyncTableName = "SyncTable";

		/// <summary>
		/// Static, so all instances see one cache mapping a table name to the latest change time
		/// reported by the server.
		/// </summary>
		private static Dictionary<string, DateTimeOffset?> _backendSyncTable = new Dictionary<string, DateTimeOffset?>();
		/// <summary>
		/// Static with one permit, so only one backend refresh runs at a time across all instances.
		/// </summary>
		static SemaphoreSlim semaphoreSlim = new SemaphoreSlim(1, 1);


		public SyncLogService
		(
			Lazy<IMobileServiceClientFactory> clientFactory,
			IAppDataContext dataContext,
			Lazy<IApplicationSettings> settings,
			Lazy<IConnectivity> connectivity,
			IAnalyticLogger logger
		)
		{
			_clientFactory = clientFactory ?? throw new ArgumentNullException(nameof(clientFactory));
			_dataContext = dataContext ?? throw new ArgumentNullException(nameof(dataContext));
			_logger = logger ?? throw new ArgumentNullException(nameof(logger));
			_connectivity = connectivity ?? throw new ArgumentNullException(nameof(connectivity));
			_settings = settings ?? throw new ArgumentNullException(nameof(settings));
		}

		/// <summary>
		/// Returns null when no SyncLog row exists for the table yet.
		/// </summary>
		public async Task<DateTimeOffset?> GetLastSyncAsync(IMobileServiceSyncTable syncedTable)
		{
			var syncLogRow = await _dataContext.SyncLog.GetAsync(t => t.TableName == syncedTable.TableName);

			return syncLogRow?.LastSyncEnd;
		}

		public async Task SetSyncLogAsync
		(
			IMobileServiceSyncTable syncedTable,
			DateTimeOffset start,
			DateTimeOffset end,
			DateTimeOffset? updatedAt = null
		)
		{
			var syncRow = await _dataContext.SyncLog.GetAsync(t => t.TableName == syncedTable.TableName);

			// When the cache has no entry for the table, tableSyncDate stays null.
			_backendSyncTable.TryGetValue(syncedTable.TableName, out DateTimeOffset? tableSyncDate);
			// LINQ Max over nullable values skips nulls and returns null only if both are null;
			// e.g. updatedAt 10:00 and cached 10:05 give 10:05, so MaxUpdatedAt is at least the
			// server's cached time.
			var maxUpdateAt = new List<DateTimeOffset?> { updatedAt, tableSyncDate }.Max();
			if (syncRow is null)
			{
				var syncLog = new SyncLog
				{
					TableName = syncedTable.TableName,
					LastSyncStart = start,
					LastSyncEnd = end,
					MaxUpdatedAt = maxUpdateAt
				};

				await _dataContext.SyncLog.InsertAsync(syncLog);
			}
			else
			{
				syncRow.LastSyncStart = start;
				syncRow.LastSyncEnd = end;
				syncRow.MaxUpdatedAt = maxUpdateAt;

				await _dataContext.SyncLog.UpdateAsync(syncRow);
			}
		}

		public async Task ClearSyncLogAsync (IMobileServiceSyncTable syncedTable)
		{
			var syncLogRow = await _dataContext.SyncLog.GetAsync(t => t.TableName == syncedTable.TableName);
			// Does nothing when the table has no row.
			if (syncLogRow is not null)
			{
				await _dataContext.SyncLog.DeleteAsync(syncLogRow);
			}
		}

		/// <summary>
		/// Unlike SetSyncLogAsync, this stores updatedAt as given, without taking the max with the
		/// cache, and a new row gets only this field.
		/// </summary>
		public async Task SetMaxUpdatedAtAsync(IMobileServiceSyncTable syncTable, DateTimeOffset? updatedAt)
		{
			var syncRow = await _dataContext.SyncLog.GetAsync(t => t.TableName == syncTable.TableName);
			if (syncRow is null)
			{
				var syncLog = new SyncLog
				{
					TableName = syncTable.TableName,
					MaxUpdatedAt = updatedAt
				};

				await _dataContext.SyncLog.InsertAsync(syncLog);
			}
			else
			{
				syncRow.MaxUpdatedAt = updatedAt;
				await _dataContext.SyncLog.UpdateAsync(syncRow);
			}
		}

		public async Task<bool> IsAnyChangeInData (IMobileServiceSyncTable syncTable)
		{
			await UpdateSyncTableFromBackendAsync(syncTable.TableName);
			var syncRow = await _dataContext.SyncLog.GetAsync(t => t.TableName == syncTable.TableName);
			var tableDate = syncRow?.MaxUpdatedAt;
			_backendSyncTable.TryGetValue(syncTable.TableName, out DateTimeOffset? serverFileSyncDate);

			// With neither a local nor a server timestamp, the table is treated as changed so that
			// it gets synced.
			if (tableDate is null && serverFileSyncDate is null)
			{
				return true;
			}

			// Comparing Unix milliseconds drops sub-millisecond ticks, so values differing by less
			// than a millisecond count as equal; a null on only one side counts as a change.
			long? tableSyncDate = tableDate?.ToUnixTimeMilliseconds();
			long? serverSyncDate = serverFileSyncDate?.ToUnixTimeMilliseconds();
			return tableSyncDate != serverSyncDate;
		}

		//pokud tady nemáme data novější než X minut, tak se dotazujeme na backend, doba se konfiguruje v Settings.SyncPeriodMinutes
		private async Task UpdateSyncTableFromBackendAsync (string syncTableTableName)
		{
			// Awaited before the try so that finally releases only a permit that was actually
			// taken.
			await semaphoreSlim.WaitAsync();
			try
			{
				using (_logger.LogTimedAnalytic($"{nameof(SyncLogService)}.{nameof(UpdateSyncTableFromBackendAsync)} for {syncTableTableName}"))
				{
					_backendSyncTable.TryGetValue(SyncTableName, out DateTimeOffset? dateTime);
					// A missing entry becomes default(DateTimeOffset), the minimum value, which
					// forces a refresh; with SyncPeriodMinutes 5 and a refresh 3 minutes ago, the
					// backend is not called.
					if ((DateTimeOffset.Now - dateTime.GetValueOrDefault()) > TimeSpan.FromMinutes(_settings.Value.SyncPeriodMinutes))
					{
						var backendService = await _clientFactory.Value.GetInstanceAsync();
						IDictionary<string, DateTimeOffset> syncTables = await backendService.InvokeApiAsync<Dictionary<string, DateTimeOffset>>
						(
							SyncTableName,
							HttpMethod.Get,
							null
						);

						// Merges into the cache; tables absent from the response keep their
						// earlier values.
						foreach (var syncTable in syncTables)
						{
							_backendSyncTable[syncTable.Key] = syncTable.Value;
						}

						// Stamped only after a successful fetch, so a failed call leaves the old
						// time and the next call retries.
						_backendSyncTable[SyncTableName] = DateTimeOffset.Now;
					}
				}
			}
			catch (Exception exc)
			{
				// Errors are logged and swallowed; callers continue with whatever the cache
				// already holds.
				_logger.Log(AnalyticsName.Sync, "Can't get SyncTable data from backend", exc, LogPriority.High);
			}
			finally
			{
				semaphoreSlim.Release();
			}
		}

		public async Task<TimeSpan> GetLastSyncDurationAsync(IMobileServiceSyncTable syncTable)
		{
			var syncRow = await _dataContext.SyncLog.GetAsync(t => t.TableName == syncTable.TableName);
			// Zero is returned when there is no row or when either timestamp is judged empty by
			// IsNullOrEmpty.
			if (syncRow is null || syncRow.LastSyncStart.IsNullOrEmpty() || syncRow.LastSyncEnd.IsNullOrEmpty())
			{
				return TimeSpan.Zero;
			}

			return syncRow.LastSyncEnd.Value - syncRow.LastSyncStart.Value;
		}
	}
}
