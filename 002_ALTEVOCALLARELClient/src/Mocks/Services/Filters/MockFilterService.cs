/*
 * Keeps saved filters in a per-instance in-memory list and tags each one with the name of entity
 * type K, so the list reads return only filters of that type. Saving an active filter turns off
 * the previously active one. Subclasses fix T and K and supply JSON deserialization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces.Filters;
using ALTEVO.CALLAREL.Client.Models.Filters;

namespace ALTEVO.CALLAREL.Client.Mocks.Services.Filters;

public abstract class MockFilterService<T, K> : IFilterService<T, K>
    where T : IEntityFilter<K>
{
    private readonly ILocalizer _localizer;
    private List<T> _filters;
    public MockFilterService(ILocalizer localizer)
    {
        _localizer = localizer ?? throw new ArgumentNullException(nameof(localizer));
        this._filters = new List<T>();
    }

    protected abstract T DeserializeFilter(string filter);

    public Task DeleteFilter(T filter)
    {
        this._filters.RemoveAll(t => t.Id == filter.Id);
        return Task.CompletedTask;
    }

    public Task<T?> GetActiveFilterAsync()
    {
        // Returns the first active filter of type K in list order, or null when there is none.
        return Task.FromResult(this._filters.Find(t => t.FilterType == typeof(K).ToString() && t.IsActive));
    }

    public Task<T?> GetFilterAsync(string id)
    {
        return Task.FromResult(this._filters.Find(t => t.Id == id));
    }

    public ICollection<IEnumItemDetail> GetFilterEnumItems<L>() where L : struct
    {
        // L must be an enum; a non-enum struct such as int throws ArgumentException.
        if (!typeof(L).IsEnum) { throw new ArgumentException("L is not an Enum type"); }

        var result = new List<IEnumItemDetail>();
        foreach(var value in Enum.GetValues(typeof(L)))
        {
            // Each item pairs the member's numeric value with the localized text of its
            // description.
            var item = new EnumItemDetail() { Value = (int)value, Description = _localizer.GetText(value.GetDescription()) };
            result.Add(item);
        }
        return result;
    }

    public Task<ICollection<T>> GetFiltersAsync()
    {
        return Task.FromResult(this._filters.Where(t => t.FilterType == typeof(K).ToString()).ToList() as ICollection<T>);
    }

    public async Task UpsertFilterAsync(T filter)
    {
        filter.FilterType = typeof(K).ToString();
        if (filter.Id.IsNullOrEmpty()) { filter.Id = Guid.NewGuid().ToString(); }

        // Deactivating the other active filter keeps GetActiveFilterAsync pointing at the one just
        // saved.
        if (filter.IsActive)
        {
            var activeFilter = await this.GetActiveFilterAsync();
            if (activeFilter is not null && activeFilter.Id != filter.Id) { activeFilter.IsActive = false; }
        }

        var existingFilter = this._filters.Find(t => t.Id == filter.Id);
        // A new filter is stored as the passed instance; an existing one keeps its stored instance
        // and takes the new values through CopyPropertiesTo, so callers holding the stored object
        // see the update.
        if (existingFilter is null) { this._filters.Add(filter); }
        else { filter.CopyPropertiesTo(existingFilter); }
    }
}
