using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using WELDAVIK.DataModel.Domain.Interfaces;
using Microsoft.WindowsAzure.MobileServices;
using Microsoft.WindowsAzure.MobileServices.Sync;
using Newtonsoft.Json.Linq;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using ColumnNames = Microsoft.WindowsAzure.MobileServices.MobileServiceSystemColumns;

namespace ALTEVO.CALLAREL.Client.DataAccess
{
	/// <summary>
	/// Offline-sync handler for the Azure Mobile Apps client: each pushed operation is run here,
	/// and a conflict is settled by the table's configured resolution before the push continues.
	/// </summary>
	public class AzureSyncHandler : ISyncHandler, IMobileServiceSyncHandler
	{
		private readonly HashSet<string> _excludedTables = new HashSet<string>();
		private readonly Lazy<IMobileServiceClientFactory> _clientFactory;
		private readonly Lazy<IPageDialogService> _dialogService;
		private readonly Lazy<ISyncSettings> _syncSettings;
		private readonly Lazy<ILocalizer> _localizer;
		private readonly Lazy<IAnalyticLogger> _logger;

		public AzureSyncHandler
		(
			Lazy<IMobileServiceClientFactory> clientFactory,
			Lazy<IPageDialogService> pageDialogService,
			Lazy<ISyncSettings> syncSettings,
			Lazy<ILocalizer> localizer,
			Lazy<IAnalyticLogger> logger
		)
		{
			_clientFactory = clientFactory ?? throw new ArgumentNullException(nameof(clientFactory));
			_dialogService = pageDialogService ?? throw new ArgumentNullException(nameof(pageDialogService));
			_syncSettings = syncSettings ?? throw new ArgumentNullException(nameof(syncSettings));
			_localizer = localizer ?? throw new ArgumentNullException(nameof(localizer));
			_logger = logger ?? throw new ArgumentNullException(nameof(logger));
		}

		public async void ExcludeFromSync<T> ()
			where T : EntityData
		{
			//Lock není potřeba - i kdyby se více vláken pokoušelo o záměnu, je jedno, jestli se vykoná starý nebo nový handler s nově zadaným excluded list
			_excludedTables.Add((await _clientFactory.Value.GetInstanceAsync()).SerializerSettings.ContractResolver.ResolveTableName(typeof(T)));
		}

		public async void ExcludeFromSync (Type tableType)
		{
			if (tableType is null)
				return;

			//Lock není potřeba - i kdyby se více vláken pokoušelo o záměnu, je jedno, jestli se vykoná starý nebo nový handler s nově zadaným excluded list
			_excludedTables.Add((await _clientFactory.Value.GetInstanceAsync()).SerializerSettings.ContractResolver.ResolveTableName(tableType));
		}

		/// <summary>
		/// Loops until the operation either completes, is resolved to a result, or is aborted;
		/// ClientWins and a "local" user choice copy the server version onto the item and retry the
		/// same operation.
		/// </summary>
		public async Task<JObject> ExecuteTableOperationAsync (IMobileServiceTableOperation operation)
		{
			MobileServiceInvalidOperationException error = null;
			string tableName = operation.Table.TableName;
			do
			{
				try
				{
					// Excluded tables are checked inside the loop, so a table excluded while a
					// conflict is being retried stops on its next pass with a null result.
					if (_excludedTables.Contains(tableName))
						return await Task.FromResult<JObject>(null);

					return await operation.ExecuteAsync();
				}
				catch (MobileServiceConflictException e)
				{
					//Shodovaly se hodnoty ID položky a časového razítka => nastala kolize
					error = e;
				}
				catch (MobileServicePreconditionFailedException e)
				{
					//Shodovaly se ID položky, ale ne časové razítko => nastala kolize
					error = e;
				}
				catch (MobileServiceInvalidOperationException e) when (e.Response.StatusCode == HttpStatusCode.NotFound) // Resource should have been deleted, but was not found
				{
					_logger.Value.Log(AnalyticsName.DataConflictResolution, "Synchronized resource does not exists", e, LogPriority.High);
					//Aspoň víme, že co jsme chtěli z iPadu smazat, už není na serveru, tzn. nemusíme se pokoušet chybu opravit
					//Nebo šlo o chybu typu vkládáme pomocí PUT, ale resource příslušné ID na backendu není, neměla by nastávat
					error = e;
				}
				catch (MobileServicePushFailedException e) // Synchronization failures can be caught here
				{
					MobileServicePushCompletionResult result = e.PushResult;
					foreach (MobileServiceTableOperationError syncError in result.Errors)
					{
						string errorMsg = $"{result.Status}, {syncError.TableName}, {syncError.Result}, {syncError.Item}, {syncError.OperationKind}, {syncError.Status}";
						_logger.Value.Log(AnalyticsName.DataConflictResolution, errorMsg, e, LogPriority.High);
					}
					// Push failures are rethrown after logging each table error, so the caller
					// still sees the failed push.
					throw;
				}
				catch (Exception e) // Synchronization failures can be caught here
				{
					_logger.Value.Log(AnalyticsName.DataConflictResolution, "Error during conflict resolutions", e, LogPriority.High);
					throw;
				}

				// Only the three caught conflict kinds reach this point; any other exception has
				// already been rethrown.
				if (error != null)
				{
					var clientValue = operation.Item;
					var serverValue = error.Value;
					// Tables without their own entry fall back to the default config, which is
					// ServerWins.
					var conflictResolutionType = _syncSettings.Value.GetSettings(tableName).SyncConflictResolution;

					switch (conflictResolutionType)
					{
						case SyncConflictResolutionType.ServerWins:
							// Returning the server copy makes it the result of the operation, so
							// the device value is dropped.
							return serverValue;
						case SyncConflictResolutionType.ClientWins:
							if (serverValue != null)
							{
								// Taking the server version makes the retried write match the
								// server's current version, so the device values overwrite the
								// server's.
								operation.Item[ColumnNames.Version] = serverValue[ColumnNames.Version];
							}
							else
							{
								// With no server copy (for example a 404 on delete) there is
								// nothing to retry against, so the operation ends with no result.
								return null; //v tomto případě můžu klidně vrátit null místo abych odpověděl
							}
							break;
						case SyncConflictResolutionType.UserDecides:
							if (serverValue == null)
								return null;

							var querstion = _localizer.Value.GetText("Msg_DataVersionConflict");

							string dataChoice = _localizer.Value.GetText("Dlg_DataVersionConflictQuestion",
								((JToken)clientValue).ToObject<IData>(),
								((JToken)serverValue).ToObject<IData>());

							string optionLocal = _localizer.Value.GetText("Dlg_LocalVersion");
							string optionServer = _localizer.Value.GetText("Dlg_ServerVersion");
							var option = await _dialogService.Value.DisplayActionSheetAsync
							(
								querstion + "\n\n" + dataChoice,
								optionLocal,
								optionServer,
								_localizer.Value.GetText("Dlg_Cancel")
							);

							if (option == optionLocal)
							{
								// Same as ClientWins: the device copy is retried with the server
								// version.
								operation.Item[ColumnNames.Version] = serverValue[ColumnNames.Version];
							}
							else if (option == optionServer)
							{
								return serverValue;
							}
							else
							{
								// Cancel, or a dismissed dialog, aborts the whole push rather than
								// just this item.
								operation.AbortPush();
							}
							break;
					}
				}
			} while (error != null);

			return default;
		}

		public Task OnPushCompleteAsync (MobileServicePushCompletionResult result)
		{
			return Task.FromResult(0);
		}
	}
}
