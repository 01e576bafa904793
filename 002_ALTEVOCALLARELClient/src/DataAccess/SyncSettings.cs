using System;
using System.Collections.Generic;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using WELDAVIK.DataModel.Configuration.Configuration.Indm;
using WELDAVIK.DataModel.Confirmation.Confirmation.Indm;
using WELDAVIK.DataModel.Time;
using WELDAVIK.DataModel.UserData.UserData.Indm;
using WELDAVIK.DataModel.View;
using WELDAVIK.DataModel.VacationRequest.VacationRequest.Indm;
using WELDAVIK.DataModel.VacationRequest.VacationRequest.Isdm;
using WELDAVIK.DataModel.Activity;
using WELDAVIK.DataModel.Domain.Interfaces;
using Microsoft.WindowsAzure.MobileServices.Sync;
using ALTEVO.CALLAREL.Client.DataModelLocal;
using WELDAVIK.DataModel;

namespace ALTEVO.CALLAREL.Client.DataAccess
{
	/// <summary>
	/// Per-table sync configuration keyed by the unqualified type name; tables not listed use the
	/// default config.
	/// </summary>
	public class SyncSettings : ISyncSettings
	{
		private readonly Lazy<IApplicationSettings> _settings;
		private Dictionary<string, SyncTableSyncConfig> _syncDic;
		private SyncTableSyncConfig _defaultSyncConfig;

		/// <summary>
		/// Static and shared by every config, so changing MaxPageSize on one config changes it for
		/// all of them.
		/// </summary>
		private static PullOptions _defaultPullOptions = new PullOptions
		{
			MaxPageSize = 500
		};

		public int MaxSyncThreadsCount { get; set; }

		public SyncSettings(Lazy<IApplicationSettings> settings)
		{
			_settings = settings ?? throw new ArgumentNullException(nameof(settings));

			// This local is never stored; the default config used by lookups is built again
			// further down.
			var defaultSyncConfig = new SyncTableSyncConfig
			{
				SyncPeriod = TimeSpan.FromMinutes(settings.Value.SyncPeriodMinutes),
				SyncByConnection = settings.Value.SyncTablesByConnection,
				SyncConflictResolution = SyncConflictResolutionType.ServerWins,
				SyncMode = SyncMode.Incremental,
				PullOptions = _defaultPullOptions,
			};
			MaxSyncThreadsCount = 5;

			// Keys are Type.Name, so two tables with the same class name in different namespaces
			// would collide, and the key has to equal the resolved sync table name for
			// GetSettings(string) to find it.
			_syncDic = new Dictionary<string, SyncTableSyncConfig>
			{
				{ typeof(IndmConfirmationObject).Name.ToString(), _CreateConfig(SyncMode.Incremental, SyncConflictResolutionType.ClientWins) }, //uživatel zadá hodnoty, uživatelovy hodnoty nemůžeme přepsat serverem
                { typeof(IndmConfirmationCost).Name.ToString(), _CreateConfig(SyncMode.Incremental, SyncConflictResolutionType.ClientWins) }, //uživatel zadá hodnoty, uživatelovy hodnoty nemůžeme přepsat serverem
                { typeof(IndmConfirmationMaterial).Name.ToString(), _CreateConfig(SyncMode.Incremental, SyncConflictResolutionType.ClientWins) }, //uživatel zadá hodnoty, uživatelovy hodnoty nemůžeme přepsat serverem
                { typeof(IndmConfirmationChecklistItem).Name.ToString(), _CreateConfig(SyncMode.Incremental, SyncConflictResolutionType.ClientWins) }, //uživatel zadá hodnoty, uživatelovy hodnoty nemůžeme přepsat serverem
                { typeof(IndmConfirmationServiceCodeItem).Name.ToString(), _CreateConfig(SyncMode.Incremental, SyncConflictResolutionType.ClientWins) }, //uživatel zadá hodnoty, uživatelovy hodnoty nemůžeme přepsat serverem
                { typeof(IsdmActivity).Name.ToString(), _CreateConfig(SyncMode.Incremental, SyncConflictResolutionType.ClientWins) }, //uživatel zadá hodnoty, uživatelovy hodnoty nemůžeme přepsat serverem
                { typeof(IsdmActivityHeader).Name.ToString(), _CreateConfig(SyncMode.Incremental, SyncConflictResolutionType.ClientWins) }, //uživatel zadá hodnoty, uživatelovy hodnoty nemůžeme přepsat serverem
                { typeof(IsdmTime).Name.ToString(), _CreateConfig(SyncMode.Incremental, SyncConflictResolutionType.ClientWins, TimeSpan.Zero) }, //uživatel zadá hodnoty, uživatelovy hodnoty nemůžeme přepsat serverem
                { typeof(IsdmTimeHeader).Name.ToString(), _CreateConfig(SyncMode.Incremental, SyncConflictResolutionType.ClientWins, TimeSpan.Zero) }, //uživatel zadá hodnoty, uživatelovy hodnoty nemůžeme přepsat serverem
                { typeof(IsdmVacationRequest).Name.ToString(), _CreateConfig(SyncMode.Incremental, SyncConflictResolutionType.ServerWins, TimeSpan.Zero) }, //SyncTableData.DataVersion is a culprit for conflict resolution, ClientWins -> only in rare cases server value will be applied
				{ typeof(IsdmVacationRequestHeader).Name.ToString(), _CreateConfig(SyncMode.Incremental, SyncConflictResolutionType.ServerWins, TimeSpan.Zero) },
				{ typeof(UserCalendar).Name.ToString(), _CreateConfig(SyncMode.Full, SyncConflictResolutionType.ClientWins, TimeSpan.Zero) }, //uživatel si tím nastaví, které směny, svátky chce mít v zařízení, tak mu to nesmíme přeplísnout, stačí mu je vždy stáhnout
				{ typeof(MyTaskView).Name.ToString(),  _CreateConfig(SyncMode.Full) },//Velikost tabulek: DataModelTask.DataModelTaskView - 5 019 MB
			};

			// Config returned for every table not listed above: ServerWins, incremental, with the
			// global period and connection rule.
			_defaultSyncConfig = new SyncTableSyncConfig
			{
				SyncPeriod = TimeSpan.FromMinutes(settings.Value.SyncPeriodMinutes),
				SyncByConnection = settings.Value.SyncTablesByConnection,
				SyncConflictResolution = SyncConflictResolutionType.ServerWins,
				SyncMode = SyncMode.Incremental,
				PullOptions = _defaultPullOptions,
			};
		}

		public SyncTableSyncConfig GetSettings<T>() where T : IData
		{
			string typeName = typeof(T).Name.ToString();
			if (_syncDic.TryGetValue(typeName, out SyncTableSyncConfig syncConfig))
				return syncConfig;

			return _defaultSyncConfig;
		}

		public SyncTableSyncConfig GetSettings(string tableName)
		{
			if (_syncDic.TryGetValue(tableName, out SyncTableSyncConfig syncConfig))
				return syncConfig;

			return _defaultSyncConfig;
		}

		/// <summary>
		/// When no period is given, the global SyncPeriodMinutes is used, read at construction
		/// time.
		/// </summary>
		private SyncTableSyncConfig _CreateConfig
		(
			SyncMode syncMode = SyncMode.Incremental,
			SyncConflictResolutionType syncConflictResolution = SyncConflictResolutionType.ServerWins,
			TimeSpan? syncPeriod = null
		)
		{
			return new SyncTableSyncConfig
			{
				SyncMode = syncMode,
				SyncPeriod = syncPeriod is null ? TimeSpan.FromMinutes(_settings.Value.SyncPeriodMinutes) : syncPeriod.Value,
				SyncConflictResolution = syncConflictResolution,
				SyncByConnection = _settings.Value.SyncTablesByConnection,
				PullOptions = _defaultPullOptions,
			};
		}

		/// <summary>
		/// Reapplies the global period and connection setting to every config, which also replaces
		/// the zero periods given to the time and vacation tables.
		/// </summary>
		public void Refresh()
		{
			foreach (var sync in _syncDic)
			{
				sync.Value.SyncByConnection = _settings.Value.SyncTablesByConnection;
				sync.Value.SyncPeriod = TimeSpan.FromMinutes(_settings.Value.SyncPeriodMinutes);
			}

			_defaultSyncConfig.SyncByConnection = _settings.Value.SyncTablesByConnection;
			_defaultSyncConfig.SyncPeriod = TimeSpan.FromMinutes(_settings.Value.SyncPeriodMinutes);
		}
	}
}
