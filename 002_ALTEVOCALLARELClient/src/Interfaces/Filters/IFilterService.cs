/*
 * Contract for storing, loading and picking the active saved filter of type T over entity type K.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Interfaces.Filters
{
    public interface IFilterService<T, K> where T : IEntityFilter<K>
    {
        Task<ICollection<T>> GetFiltersAsync();
        Task<T> GetFilterAsync(string id);
        Task<T> GetActiveFilterAsync();
        Task UpsertFilterAsync(T filter);
        Task DeleteFilter(T filter);
        /// <summary>
        /// L is only constrained to struct, so any value type compiles here, not just enums.
        /// </summary>
        ICollection<IEnumItemDetail> GetFilterEnumItems<L>() where L : struct;
    }
}
