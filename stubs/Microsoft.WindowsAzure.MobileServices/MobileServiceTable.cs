// Stand-in for the Azure Mobile client's remote tables and table queries (Microsoft.Azure.Mobile.Client, not served
// here). A query loads the table's rows (for a sync table the local store's rows, narrowed in SQL by the predicates'
// string equalities; for a remote table GET /tables/{name}) and applies its compiled Where predicates and Take in
// memory; a predicate that meets a null member counts as false, as a SQL comparison with NULL would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Microsoft.WindowsAzure.MobileServices
{
    public interface IMobileServiceTableQuery<T>
    {
        IMobileServiceTableQuery<T> Where(Expression<Func<T, bool>> predicate);
        IMobileServiceTableQuery<T> Take(int count);
        Task<List<T>> ToListAsync();
        Task<IEnumerable<T>> ToEnumerableAsync();
    }

    internal sealed class MobileServiceTableQuery<T> : IMobileServiceTableQuery<T>
    {
        private readonly Func<List<Expression<Func<T, bool>>>, Task<IEnumerable<T>>> _source;
        private readonly List<Expression<Func<T, bool>>> _expressions;
        private readonly List<Func<T, bool>> _predicates;
        private readonly int? _take;

        /// <summary>The source gets the Where expressions, so that it may narrow what it loads.</summary>
        internal MobileServiceTableQuery(Func<List<Expression<Func<T, bool>>>, Task<IEnumerable<T>>> source)
            : this(source, new List<Expression<Func<T, bool>>>(), new List<Func<T, bool>>(), null)
        {
        }

        private MobileServiceTableQuery(Func<List<Expression<Func<T, bool>>>, Task<IEnumerable<T>>> source, List<Expression<Func<T, bool>>> expressions, List<Func<T, bool>> predicates, int? take)
        {
            _source = source;
            _expressions = expressions;
            _predicates = predicates;
            _take = take;
        }

        internal bool IsFiltered => _predicates.Count > 0;

        public IMobileServiceTableQuery<T> Where(Expression<Func<T, bool>> predicate)
        {
            var compiled = predicate.Compile();
            Func<T, bool> safe = item =>
            {
                try
                {
                    return compiled(item);
                }
                catch (NullReferenceException)
                {
                    return false;
                }
            };
            return new MobileServiceTableQuery<T>(_source, _expressions.Append(predicate).ToList(), _predicates.Append(safe).ToList(), _take);
        }

        public IMobileServiceTableQuery<T> Take(int count) => new MobileServiceTableQuery<T>(_source, _expressions, _predicates, count);

        public async Task<IEnumerable<T>> ToEnumerableAsync()
        {
            var items = (await _source(_expressions)).Where(Matches);
            return (_take.HasValue ? items.Take(_take.Value) : items).ToList();
        }

        public async Task<List<T>> ToListAsync() => (List<T>)await ToEnumerableAsync();

        internal bool Matches(T item) => _predicates.All(p => p(item));
    }

    public interface IMobileServiceTable
    {
        string TableName { get; }
    }

    public interface IMobileServiceTable<T> : IMobileServiceTable
    {
        Task InsertAsync(T instance);
        Task UpdateAsync(T instance);
        Task DeleteAsync(T instance);
        Task<T> LookupAsync(string id);
        IMobileServiceTableQuery<T> Where(Expression<Func<T, bool>> predicate);
        Task<List<T>> ToListAsync();
    }

    internal class MobileServiceTable : IMobileServiceTable
    {
        internal MobileServiceTable(string tableName)
        {
            TableName = tableName;
        }

        public string TableName { get; }
    }

    /// <summary>A table on the backend: every call is a request to /tables/{name}.</summary>
    internal sealed class MobileServiceTable<T> : MobileServiceTable, IMobileServiceTable<T>
    {
        private readonly MobileServiceClient _client;

        internal MobileServiceTable(MobileServiceClient client)
            : base(client.SerializerSettings.ContractResolver.ResolveTableName(typeof(T)))
        {
            _client = client;
        }

        public Task InsertAsync(T instance) => _SendAsync(HttpMethod.Post, instance, false);

        public Task UpdateAsync(T instance) => _SendAsync(HttpMethod.Patch, instance, true);

        public Task DeleteAsync(T instance) => _SendAsync(HttpMethod.Delete, instance, true);

        public async Task<T> LookupAsync(string id)
        {
            var item = await _client.SendTableRequestAsync(HttpMethod.Get, TableName, "/" + Uri.EscapeDataString(id), null, CancellationToken.None);
            return item == null ? default : item.ToObject<T>(_client.Serializer);
        }

        public IMobileServiceTableQuery<T> Where(Expression<Func<T, bool>> predicate) => _CreateQuery().Where(predicate);

        public Task<List<T>> ToListAsync() => _CreateQuery().ToListAsync();

        private MobileServiceTableQuery<T> _CreateQuery()
        {
            // The real client turns the Where predicates and Take into an OData $filter and $top
            // on this request. Here the request carries no query string and the expressions passed
            // in go unused, so every row the backend returns is fetched before filtering.
            return new MobileServiceTableQuery<T>(async expressions =>
            {
                var result = await _client.SendTableRequestAsync(HttpMethod.Get, TableName, string.Empty, null, CancellationToken.None);
                var items = result as JArray ?? result?["results"] as JArray ?? new JArray();
                return items.Select(i => i.ToObject<T>(_client.Serializer)).ToList();
            });
        }

        private async Task _SendAsync(HttpMethod method, T instance, bool withId)
        {
            var item = JObject.FromObject(instance, _client.Serializer);
            var query = withId ? "/" + Uri.EscapeDataString((string)item[MobileServiceSystemColumns.Id]) : string.Empty;
            if (await _client.SendTableRequestAsync(method, TableName, query, item, CancellationToken.None) is JObject result && method != HttpMethod.Delete)
            {
                _client.CopySystemProperties(result, instance);
            }
        }
    }
}
