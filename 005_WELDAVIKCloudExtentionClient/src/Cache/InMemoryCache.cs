using System;
using System.IO;
using System.Text;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Caching.Memory;
using WELDAVIK.Cloud.Extention.Client.Contracts;

namespace WELDAVIK.Cloud.Extention.Client.Cache
{
    /// <summary>
    /// A memory cache implementation for local caching.
    /// </summary>
    public class InMemoryCache : ICacheProvider
    {
        private IMemoryCache _cache;

        /// <param name="expiration">The absolute expiration period for cached instances.</param>
        public InMemoryCache(TimeSpan expiration)
        {
            // This is set before the cache exists so every entry added later gets the same
            // absolute lifetime.
            _expiration = expiration;
            _cache = CreateCache();
        }

        private readonly TimeSpan _expiration;

        /// <summary>
        /// Gets an object specified by it's identifier from the memory cache. If the object is not in the cache the value
        /// is created by the valueFactory function.
        /// </summary>
        /// <typeparam name="T">The type of object.</typeparam>
        /// <param name="key">The identifier.</param>
        /// <param name="valueFactory">A task returning function object that generates the object if it is not in the cache.</param>
        /// <returns>The object.</returns>
        public Task<T> GetItem<T>(string key, Func<Task<ValueFactoryResult<T>>> valueFactory)
        {
            return AddOrGetExisting(key, valueFactory);
        }

        /// <summary>
        /// Removes an object from the memory cache.
        /// </summary>
        /// <param name="key">The identifier.</param>
        public void Remove(string key)
        {
            var keyHash = GetStringSha256Hash(key);
            bool objectExists = _cache.TryGetValue(keyHash, out _);
            if (objectExists) _cache.Remove(keyHash);
        }

        /// <summary>
        /// Clear all values from the cache.
        /// </summary>
        public void Clear()
        {
            // Disposing and replacing the whole cache drops every entry at once; a reference taken
            // before this call points at the disposed cache.
            _cache.Dispose();
            _cache = CreateCache();
        }

        private async Task<T> AddOrGetExisting<T>(string key, Func<Task<ValueFactoryResult<T>>> valueFactory)
        {
            // Cached values are stored under the hash, never under the raw key, so Remove must
            // hash the same way to find them.
            var keyHash = GetStringSha256Hash(key);
            try
            {
                // Nothing locks between this lookup and the Set below, so concurrent callers that
                // miss on the same key may each run the factory.
                if (_cache.TryGetValue(keyHash, out T existingValue))
                {
                    return existingValue; 
                }

                var cacheEntryOptions = new MemoryCacheEntryOptions().SetAbsoluteExpiration(_expiration);

                var result = await valueFactory();
                // When the factory opts out of caching, the value is returned but never stored, so
                // the next call runs the factory again.
                if(result.Cache)
                    _cache.Set(keyHash, result.Value, cacheEntryOptions);
                return result.Value;
            }
            catch
            {
                // Any failure, including the factory throwing, drops the entry for this key before
                // rethrowing.
                _cache.Remove(keyHash);
                throw;
            }
        }

        private static string GetStringSha256Hash(string value)
        {
            // Null and empty keys both map to the empty string, so they share one cache entry.
            if (string.IsNullOrEmpty(value))
                return string.Empty;

            // Hashes with SHA-512 and returns the uppercase hex digest without dashes, so every
            // non-empty key becomes a 128-character string.
            using (var sha = System.Security.Cryptography.SHA512.Create())
            {
                var textData = Encoding.UTF8.GetBytes(value);
                var hash = sha.ComputeHash(textData);
                return BitConverter.ToString(hash).Replace("-", string.Empty);
            }
        }

        private IMemoryCache CreateCache()
        {
            var options = new MemoryCacheOptions();
            return new MemoryCache(options);
        }
    }
    
}
