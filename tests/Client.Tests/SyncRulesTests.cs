/*
 * Checks SyncSettings, which hands out a per-table sync configuration, and AzureSyncHandler, which
 * runs pushed table operations and resolves conflicts by each table's rule. Settings read the
 * period and connection type from a proxy whose period comes from a mutable field, so a test can
 * change it and call Refresh. Operations are proxies whose ExecuteAsync runs the given delegates
 * in turn, letting a test script a conflict followed by a successful retry.
 */
using System;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client;
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.DataModelLocal;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using Microsoft.WindowsAzure.MobileServices;
using Microsoft.WindowsAzure.MobileServices.Sync;
using Newtonsoft.Json.Linq;
using Prism.Services;
using WELDAVIK.DataModel.Confirmation.Confirmation.Indm;
using WELDAVIK.DataModel.Time;
using WELDAVIK.DataModel.VacationRequest.VacationRequest.Isdm;
using Xunit;

namespace Client.Tests
{
    public class SyncRulesTests
    {
        /// <summary>
        /// Read on every call to the settings getter, so a test can change it after the settings
        /// are built.
        /// </summary>
        private int _periodMinutes = 30;

        /// <summary>
        /// Only these two settings answer; a SyncPeriodMinutes of 30 should appear as a 30-minute
        /// SyncPeriod.
        /// </summary>
        private SyncSettings CreateSettings() => new SyncSettings(new Lazy<IApplicationSettings>(() => Fake.Of<IApplicationSettings>((name, args) =>
            name == "get_SyncPeriodMinutes" ? _periodMinutes : name == "get_SyncTablesByConnection" ? SyncByConnectionType.ViaWifiOrDesktop : null)));

        [Fact]
        public void UserEnteredConfirmationsSyncIncrementallyAndTheDeviceWinsConflicts()
        {
            var config = CreateSettings().GetSettings<IndmConfirmationObject>();
            Assert.Equal((SyncMode.Incremental, SyncConflictResolutionType.ClientWins), (config.SyncMode, config.SyncConflictResolution));
            Assert.Equal((TimeSpan.FromMinutes(30), SyncByConnectionType.ViaWifiOrDesktop), (config.SyncPeriod, config.SyncByConnection));
        }

        [Fact]
        public void VacationRequestsLetTheServerWinAndSyncEveryTime()
        {
            var config = CreateSettings().GetSettings(nameof(IsdmVacationRequest));
            // A zero period means this table is not held back by the global 30 minutes.
            Assert.Equal((SyncConflictResolutionType.ServerWins, TimeSpan.Zero), (config.SyncConflictResolution, config.SyncPeriod));
        }

        [Fact]
        public void AnUnlistedTableSyncsIncrementallyWithServerWins()
        {
            var config = CreateSettings().GetSettings("SomeOtherTable");
            // 500 is the maximum pull page size given to a table with no entry of its own.
            Assert.Equal((SyncMode.Incremental, SyncConflictResolutionType.ServerWins, 500), (config.SyncMode, config.SyncConflictResolution, config.PullOptions.MaxPageSize));
        }

        [Fact]
        public void RefreshAppliesTheGlobalPeriodToEveryTable()
        {
            var settings = CreateSettings();
            // Changed after the settings were built, so the new value has to arrive through
            // Refresh.
            _periodMinutes = 60;
            settings.Refresh();
            Assert.Equal(TimeSpan.FromMinutes(60), settings.GetSettings<IsdmTime>().SyncPeriod);
            // The unlisted table also shows 60 minutes, so Refresh covers the default
            // configuration too.
            Assert.Equal(TimeSpan.FromMinutes(60), settings.GetSettings("SomeOtherTable").SyncPeriod);
        }

        private AzureSyncHandler CreateHandler() => new AzureSyncHandler(
            new Lazy<IMobileServiceClientFactory>(() => Fake.Of<IMobileServiceClientFactory>((name, args) => Task.FromResult<IMobileServiceClient>(new MobileServiceClient("http://127.0.0.1:9")))),
            new Lazy<IPageDialogService>(() => Fake.Of<IPageDialogService>()), new Lazy<ISyncSettings>(CreateSettings),
            new Lazy<ILocalizer>(() => Fake.Of<ILocalizer>()), new Lazy<IAnalyticLogger>(() => Fake.Of<IAnalyticLogger>()));

        /// <summary>
        /// The table proxy answers tableName for any member, so its name reads as that table. Each
        /// ExecuteAsync call takes the next delegate by a counter captured per operation; a call
        /// past the last delegate throws IndexOutOfRangeException.
        /// </summary>
        private static IMobileServiceTableOperation Operation(string tableName, JObject item, params Func<Task<JObject>>[] executions)
        {
            var table = Fake.Of<IMobileServiceTable>((name, args) => tableName);
            var calls = 0;
            return Fake.Of<IMobileServiceTableOperation>((name, args) =>
                name == "get_Table" ? table : name == "get_Item" ? item : name == "ExecuteAsync" ? executions[calls++]() : null);
        }

        /// <summary>
        /// MobileServicePreconditionFailedException is how the Azure client reports a version
        /// conflict; its last argument carries the server's copy of the row.
        /// </summary>
        private static Task<JObject> Conflict(JObject serverValue)
            => Task.FromException<JObject>(new MobileServicePreconditionFailedException("conflict", null, null, serverValue));

        [Fact]
        public async Task OnAServerWinsTableAConflictEndsWithTheServerCopy()
        {
            var server = new JObject { ["id"] = "1", ["version"] = "v2" };
            // The handler hands back the server's object itself, with only the single conflicting
            // execution scripted.
            Assert.Same(server, await CreateHandler().ExecuteTableOperationAsync(Operation(nameof(IsdmVacationRequest), new JObject { ["id"] = "1" }, () => Conflict(server))));
        }

        [Fact]
        public async Task OnAClientWinsTableTheDeviceCopyIsRetriedWithTheServerVersion()
        {
            var item = new JObject { ["id"] = "1", ["version"] = "v1" };
            // The first execution conflicts with server version v2; the second succeeds and
            // returns the device item.
            var op = Operation(nameof(IndmConfirmationObject), item, () => Conflict(new JObject { ["id"] = "1", ["version"] = "v2" }), () => Task.FromResult(item));
            Assert.Same(item, await CreateHandler().ExecuteTableOperationAsync(op));
            // The handler copied the server version into the device item before retrying, so the
            // retry was sent with v2.
            Assert.Equal("v2", (string)item["version"]);
        }

        [Fact]
        public async Task AnExcludedTableIsNotPushed()
        {
            var handler = CreateHandler();
            handler.ExcludeFromSync(typeof(SyncLog));
            // The execution would throw if it ran; for an excluded table the handler returns null.
            Assert.Null(await handler.ExecuteTableOperationAsync(Operation(nameof(SyncLog), new JObject(), () => throw new InvalidOperationException("pushed"))));
        }
    }
}
