/*
 * Declares a named, typed filter that can be activated, reset and turned into a Predicate<T> for
 * testing items, plus a value and description pair for enum items.
 */
using System.ComponentModel;

namespace ALTEVO.CALLAREL.Client.Interfaces.Filters
{
    public interface IEnumItemDetail
    {
        int Value { get; set; }
        string Description { get; set; }
    }
    
    public interface IEntityFilter<T> : IBaseEntity
    {
        string FilterName { get; set; }
        string FilterType { get; set; }
        bool IsActive { get; set; }
        void Reset();
        System.Predicate<T> GetFilterPredicate();
    }
}
