/*
 * Defines a keyed async cache contract whose misses are filled by a caller-supplied factory that
 * returns a ValueFactoryResult.
 */
using System;
using System.Threading.Tasks;

namespace WELDAVIK.Cloud.Extention.Client.Cache
{
    public class ValueFactoryResult<T>
    {
        public ValueFactoryResult(T value, bool cache = true)
        {
            Value = value;
            Cache = cache;
        }
        public T Value { get; set; }
        /// <summary>
        /// Defaults to true; false asks the provider to return Value without storing it.
        /// </summary>
        public bool Cache { get; set; }
    }
}

namespace WELDAVIK.Cloud.Extention.Client.Contracts
{
    public interface ICacheProvider
    {
        Task<T> GetItem<T>(string key, Func<Task<WELDAVIK.Cloud.Extention.Client.Cache.ValueFactoryResult<T>>> valueFactory);

        void Remove(string key);

        void Clear();
    }
}
