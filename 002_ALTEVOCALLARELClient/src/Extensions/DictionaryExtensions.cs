/*
 * Helpers for merging dictionaries and iterating sequences. AddRangeNewOnly and AddRange both walk
 * dicToAdd through ForEach and treat a null source as nothing to add. They differ only on keys
 * that are already present.
 */
using System;
using System.Collections.Generic;

namespace ALTEVO.CALLAREL.Client.Extensions
{
    public static class DictionaryExtensions
    {
        public static void AddRangeNewOnly<TKey, TValue>(this IDictionary<TKey, TValue> dic, IDictionary<TKey, TValue> dicToAdd)
        {
            if (dicToAdd == null)
            {
                return;
            }
            dicToAdd.ForEach(x =>
            {
                // Existing keys keep their current value, and the incoming value is dropped.
                if (!dic.ContainsKey(x.Key))
                {
                    dic.Add(x.Key, x.Value);
                }
            });
        }

        public static void AddRange<TKey, TValue>(this IDictionary<TKey, TValue> dic, IDictionary<TKey, TValue> dicToAdd)
        {
            if (dicToAdd == null)
            {
                return;
            }
            dicToAdd.ForEach(x =>
            {
                // IDictionary.Add throws on a key already present, and entries added before that
                // key stay in place.
                dic.Add(x.Key, x.Value);
            });
        }

        public static void ForEach<T>(this IEnumerable<T> dic, Action<T> action)
        {
            if (dic == null)
            {
                throw new ArgumentNullException(nameof(dic), "The dictionary is null");
            }
            foreach (T obj in dic)
            {
                action.Invoke(obj);
            }
        }

        public static void SafeAdd<TKey, TValue>(this Dictionary<TKey, TValue> dic, TKey key, TValue value)
        {
            if (dic == null)
            {
                throw new ArgumentNullException(nameof(dic), "The dictionary is null");
            }
            // The indexer adds or overwrites, so a repeated key replaces the old value instead of
            // throwing.
            dic[key] = value;
        }
    }
}
