/*
 * Saves and loads user-defined list filters in a local table, with one generic base class per
 * filtered item type K. Each row keeps a few flag columns plus the whole filter serialized as
 * JSON. Rows are separated by the full type name of K. Subclasses supply only the concrete class
 * to deserialize into. Saving an active filter first clears whichever filter of the same type was
 * active before. A helper also builds localized enum items for filter pickers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.DataModelLocal;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces.Filters;
using ALTEVO.CALLAREL.Client.Models.Filters;
using Newtonsoft.Json;

namespace ALTEVO.CALLAREL.Client.Services.Filters
{
    public abstract class FilterService<T, K> : IFilterService<T, K>
        where T : IEntityFilter<K>
    {
        private readonly IAppDataContext _dataContext;
        private readonly ILocalizer _localizer;

        /// <summary>
        /// Rebuilds a filter from its stored JSON. Subclasses choose the concrete class, because
        /// the T each shown subclass uses is an interface that JsonConvert cannot create on its
        /// own.
        /// </summary>
        protected abstract T DeserializeFilter(string filter);

        public FilterService(IAppDataContext dataContext, ILocalizer localizer)
        {
            this._dataContext = dataContext ?? throw new ArgumentNullException(nameof(dataContext));
            this._localizer = localizer ?? throw new ArgumentNullException(nameof(localizer));
        }

        public async Task<ICollection<T>> GetFiltersAsync()
        {
            // Rows are matched on the full type name of K, for example the namespace-qualified
            // name of IMyTask, so filters for different item types share one table without mixing.
            var allEntities = await this._dataContext.LocalEntityFilter.GetAllAsync(t => t.FilterType == typeof(K).ToString());

            var filters = new List<T>();

            if (!allEntities.IsNullOrEmpty())
            {
                foreach (var entity in allEntities)
                {
                    var filter = DeserializeFilter(entity.SerializedDefinition);
                    filters.Add(filter);
                }
            }

            // Returns an empty list, never null, when no rows match.
            return filters;
        }

        public async Task<T> GetFilterAsync(string id)
        {
            var localEntity = await this._dataContext.LocalEntityFilter.GetAsync(id);
            if (localEntity == null)
            {
                // An unknown id gives null for the interface types used as T, not an exception.
                return default(T);
            }

            return DeserializeFilter(localEntity.SerializedDefinition);
        }

        public async Task<T> GetActiveFilterAsync()
        {
            // Any failure in the query or in deserialization is caught and treated as having no
            // active filter.
            try
            {
                var allEntities = await this._dataContext.LocalEntityFilter.GetAllAsync(t =>
                        t.FilterType == typeof(K).ToString() && t.IsActive);

                if (!allEntities.IsNullOrEmpty())
                {
                    // If several rows are flagged active, only the first one returned is used.
                    var filter = allEntities.FirstOrDefault();
                    if (filter != null)
                    {
                        return DeserializeFilter(filter.SerializedDefinition);
                    }
                }
            }
            catch
            {
            }

            return default(T);
        }

        public async Task UpsertFilterAsync(T filter)
        {
            // Finds an existing row by id, or by name within the same type when the filter has no
            // id. Saving an unsaved filter under an existing name therefore overwrites that row.
            var localFilter = await this._GetLocalFilterAsync(filter);

            bool newEntity = false;
            if (localFilter == null || localFilter.Id.IsNullOrEmpty())
            {
                localFilter = new LocalEntityFilter();
                localFilter.Id = Guid.NewGuid().ToString();
                newEntity = true;
                // The new id is written into the filter before it is serialized, so the stored
                // JSON and the row agree, and later calls find the filter by id.
                filter.Id = localFilter.Id;
            }
            else
            {
                filter.Id = localFilter.Id;
            }

            localFilter.IsActive = filter.IsActive;
            localFilter.IsEditable = filter.IsEditable;
            localFilter.FilterName = filter.FilterName;
            localFilter.FilterType = typeof(K).ToString();

            localFilter.SerializedDefinition = JsonConvert.SerializeObject(filter);

            if (localFilter.IsActive)
            {
                // This runs before the row below is written. The filter being saved is only seen
                // here if it was already active, and the id comparison then skips it.
                var activeFilter = await this.GetActiveFilterAsync();
                if (activeFilter != null && activeFilter.Id != filter.Id)
                {
                    activeFilter.IsActive = false;

                    var existingActiveFilter = await this._GetLocalFilterAsync(activeFilter);
                    existingActiveFilter.IsActive = false;
                    // Both the flag column and the embedded JSON are cleared, because reads
                    // rebuild the filter from the JSON alone.
                    existingActiveFilter.SerializedDefinition = JsonConvert.SerializeObject(activeFilter);

                    await this._dataContext.LocalEntityFilter.UpdateAsync(existingActiveFilter);
                }
            }

            if (newEntity)
            {
                await this._dataContext.LocalEntityFilter.InsertAsync(localFilter);
            }
            else
            {
                await this._dataContext.LocalEntityFilter.UpdateAsync(localFilter);
            }
        }
        public async Task DeleteFilter(T filter)
        {
            if (!filter.Id.IsNullOrEmpty())
            {
                var localFilter = await this._dataContext.LocalEntityFilter.GetAsync(filter.Id);
                if (localFilter != null)
                {
                    await this._dataContext.LocalEntityFilter.DeleteAsync(localFilter);
                }
            }
        }

        private async Task<LocalEntityFilter> _GetLocalFilterAsync(T filter)
        {
            if (!filter.Id.IsNullOrEmpty())
            {
                return await this._dataContext.LocalEntityFilter.GetAsync(filter.Id);
            }
            else
            {
                return await this._dataContext.LocalEntityFilter.GetAsync(t => t.FilterName == filter.FilterName && t.FilterType == typeof(K).ToString());
            }
        }

        public ICollection<IEnumItemDetail> GetFilterEnumItems<L>()
            where L : struct
        {
            // The struct constraint cannot require an enum, so the check is done at run time.
            if (!typeof(L).IsEnum)
            {
                throw new ArgumentException(nameof(L) + " is not an Enum type");
            }

            var list = new List<IEnumItemDetail>();

            var values = Enum.GetValues(typeof(L));
            foreach (var value in values)
            {
                // Value holds the member's numeric value. The description text read from the
                // member is passed through the localizer before display.
                var eid = new EnumItemDetail
                {
                    Value = (int)value,
                    Description = this._localizer.GetText(value.GetDescription())
                };
                list.Add(eid);
            }

            return list;
        }
    }
}
