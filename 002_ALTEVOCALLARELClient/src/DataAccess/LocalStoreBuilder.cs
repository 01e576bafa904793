using System;
using System.Linq;
using System.Reflection;
using Microsoft.WindowsAzure.MobileServices.SQLiteStore;

namespace ALTEVO.CALLAREL.Client.DataAccess
{
    /// <summary>
    /// Defines on the store a table for every repository property of a data context. Local-only
    /// tables are excluded from sync on the handler.
    /// </summary>
    public static class LocalStoreBuilder
    {
        /// <summary>
        /// Resolved once. DefineTable is generic, so each table type is bound with
        /// MakeGenericMethod at call time.
        /// </summary>
        private static readonly MethodInfo _defineTable = typeof(MobileServiceSQLiteStore).GetMethod(nameof(MobileServiceSQLiteStore.DefineTable));

        /// <summary>
        /// Returns false when no property is one of the three repository interfaces, meaning no
        /// table was defined.
        /// </summary>
        public static bool DefineTables(MobileServiceSQLiteStore store, Type dataContextType, ISyncHandler syncHandler)
        {
            var defined = false;
            foreach (var property in dataContextType.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                var repositoryType = property.PropertyType;
                // Non-generic properties are skipped, as are generic types other than the three
                // repository interfaces.
                if (!repositoryType.IsGenericType)
                    continue;

                var definition = repositoryType.GetGenericTypeDefinition();
                if (definition != typeof(ISyncRepository<>) && definition != typeof(IRepository<>) && definition != typeof(ILocalRepository<>))
                    continue;

                // Each repository interface takes exactly one type argument, so Single gets the
                // table's row type.
                var tableType = repositoryType.GetGenericArguments().Single();
                _defineTable.MakeGenericMethod(tableType).Invoke(store, null);
                // Local-only tables are still stored on the device, but the handler leaves them
                // out of sync.
                if (definition == typeof(ILocalRepository<>))
                    syncHandler.ExcludeFromSync(tableType);
                defined = true;
            }

            return defined;
        }
    }
}
