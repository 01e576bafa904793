/*
 * Declares async initialization and disposal of a context store, plus generic ISyncRepository or
 * IRepository lookup for any IData entity type.
 */
#pragma warning disable 1591

namespace ALTEVO.CALLAREL.Client.DataAccess
{
	using System.Threading.Tasks;
	using WELDAVIK.DataModel.Domain.Interfaces;

	public interface IAzureAppContext
	{
		Task<bool> InitializeContextAsync();

		Task DisposeContextStore();

		ISyncRepository<TEntity> SyncTable<TEntity>() where TEntity : IData;
		IRepository<TEntity> Table<TEntity>() where TEntity : IData;
	}
}
