/*
 * Checks MyTaskFilterService and StockListFilterService against a real SQLite offline store.
 * Saving an active filter clears the previous active one, and saving under an existing name
 * updates that record. Filters of one filtered type stay invisible to the other service. Each test
 * builds its own data context on a new database file, so no rows carry over between tests.
 */
using System.IO;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client;
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.DataModelLocal;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Models.Filters;
using ALTEVO.CALLAREL.Client.Services.Filters;
using Microsoft.WindowsAzure.MobileServices;
using Microsoft.WindowsAzure.MobileServices.SQLiteStore;
using Microsoft.WindowsAzure.MobileServices.Sync;
using Xunit;

namespace Client.Tests
{
    public class FilterTests
    {
        private readonly ILocalizer _localizer = Fake.Of<ILocalizer>();
        private async Task<IAppDataContext> DataContextAsync()
        {
            // Port 9 on the loopback address; the assertions look only at rows in the local SQLite
            // store initialised below.
            var client = new MobileServiceClient("http://127.0.0.1:9");
            var store = new MobileServiceSQLiteStore(Path.Combine(Fake.TempFolder(), "filters.db"));
            // The table is defined before InitializeAsync, which builds the store's schema from
            // the defined tables.
            store.DefineTable<LocalEntityFilter>();
            await client.SyncContext.InitializeAsync(store, Fake.Of<IMobileServiceSyncHandler>());
            // The factory fake answers every call with this same client, so the repository works
            // on the store just initialised.
            var repository = new LocalTable<LocalEntityFilter>(Fake.Of<IMobileServiceClientFactory>((name, args) => Task.FromResult<IMobileServiceClient>(client)));
            // Only the LocalEntityFilter getter returns the repository; any other member of the
            // data context answers null.
            return Fake.Of<IAppDataContext>((name, args) => name == "get_LocalEntityFilter" ? repository : null);
        }

        [Fact]
        public async Task SavingAnActiveFilterDeactivatesThePreviousOne()
        {
            var service = new MyTaskFilterService(await DataContextAsync(), _localizer);
            var first = new MyTaskFilter { FilterName = "Today", IsActive = true };
            var second = new MyTaskFilter { FilterName = "Week", IsActive = true };
            await service.UpsertFilterAsync(first);
            await service.UpsertFilterAsync(second);
            // The first filter is reloaded by Id, so the check sees the stored flag and not the
            // in-memory object, which still says true.
            Assert.Equal(second.Id, (await service.GetActiveFilterAsync()).Id);
            Assert.False((await service.GetFilterAsync(first.Id)).IsActive);
        }

        [Fact]
        public async Task SavingANewFilterUnderAnExistingNameOverwritesIt()
        {
            var service = new MyTaskFilterService(await DataContextAsync(), _localizer);
            var first = new MyTaskFilter { FilterName = "Mine", SearchedText = "old" };
            await service.UpsertFilterAsync(first);
            // The second filter has no Id of its own; the service matches it by FilterName, so the
            // stored record keeps the first one's Id and takes the new text.
            await service.UpsertFilterAsync(new MyTaskFilter { FilterName = "Mine", SearchedText = "new" });
            var saved = Assert.Single(await service.GetFiltersAsync());
            Assert.Equal(first.Id, saved.Id);
            Assert.Equal("new", saved.SearchedText);
        }

        [Fact]
        public async Task FiltersAreKeptPerFilteredType()
        {
            var dataContext = await DataContextAsync();
            await new MyTaskFilterService(dataContext, _localizer).UpsertFilterAsync(new MyTaskFilter { FilterName = "Tasks", IsActive = true });
            var stockFilters = new StockListFilterService(dataContext, _localizer);
            // Both services share one data context and thus one table, so the separation comes
            // from each service's filtered type, not from separate storage.
            Assert.Empty(await stockFilters.GetFiltersAsync());
            Assert.Null(await stockFilters.GetActiveFilterAsync());
        }

    }
}
