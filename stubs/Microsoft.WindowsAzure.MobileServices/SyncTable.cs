// Stand-in for the Azure Mobile client's sync tables (Microsoft.Azure.Mobile.Client, namespace .Sync, not served
// here): writes go to the local store and the operation queue, reads are queries on the local store (SQL narrowed by
// the string equalities of the Where predicates, then the predicates in memory; see MobileServiceTable.cs), pull and
// purge go through the sync context.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.WindowsAzure.MobileServices.Query;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Microsoft.WindowsAzure.MobileServices.Sync
{
    public interface IMobileServiceSyncTable
    {
        string TableName { get; }
    }

    public interface IMobileServiceSyncTable<T> : IMobileServiceSyncTable
    {
        Task InsertAsync(T instance);
        Task UpdateAsync(T instance);
        Task DeleteAsync(T instance);
        Task<T> LookupAsync(string id);
        IMobileServiceTableQuery<T> CreateQuery();
        IMobileServiceTableQuery<T> Where(Expression<Func<T, bool>> predicate);
        Task<List<T>> ToListAsync();
        Task<IEnumerable<T>> ToEnumerableAsync();
        Task PullAsync(string queryId, IMobileServiceTableQuery<T> query, PullOptions pullOptions);
        Task PurgeAsync(string queryId, IMobileServiceTableQuery<T> query, bool force, CancellationToken cancellationToken);
        Task PurgeAsync(bool force);
    }

    internal sealed class MobileServiceSyncTable<T> : IMobileServiceSyncTable<T>
    {
        private readonly MobileServiceClient _client;

        internal MobileServiceSyncTable(MobileServiceClient client)
        {
            _client = client;
            TableName = client.SerializerSettings.ContractResolver.ResolveTableName(typeof(T));
        }

        public string TableName { get; }

        /// <summary>An item without an id gets a new GUID, which is set on the instance too.</summary>
        public Task InsertAsync(T instance)
        {
            var item = JObject.FromObject(instance, _client.Serializer);
            if (string.IsNullOrEmpty((string)item[MobileServiceSystemColumns.Id]))
            {
                item[MobileServiceSystemColumns.Id] = Guid.NewGuid().ToString();
                _client.CopySystemProperties(new JObject { [MobileServiceSystemColumns.Id] = item[MobileServiceSystemColumns.Id] }, instance);
            }
            _client.Context.Enqueue(TableName, MobileServiceTableOperationKind.Insert, item);
            return Task.CompletedTask;
        }

        /// <summary>
        /// No id check is made here, so an item without an id reaches the queue with a null id. The
        /// library rejects such an update with an ArgumentException.
        /// </summary>
        public Task UpdateAsync(T instance)
        {
            _client.Context.Enqueue(TableName, MobileServiceTableOperationKind.Update, JObject.FromObject(instance, _client.Serializer));
            return Task.CompletedTask;
        }

        /// <summary>Queues the delete with the stored row (so its version goes to the server) and removes the row.</summary>
        public Task DeleteAsync(T instance)
        {
            var item = JObject.FromObject(instance, _client.Serializer);
            _client.Context.Enqueue(TableName, MobileServiceTableOperationKind.Delete, _client.Context.LocalStore.Lookup(TableName, (string)item[MobileServiceSystemColumns.Id]) ?? item);
            return Task.CompletedTask;
        }

        public Task<T> LookupAsync(string id)
        {
            var item = _client.Context.LocalStore.Lookup(TableName, id);
            return Task.FromResult(item == null ? default : _client.Deserialize<T>(item));
        }

        public IMobileServiceTableQuery<T> CreateQuery()
        {
            return new MobileServiceTableQuery<T>(expressions =>
            {
                var filter = expressions.Select(e => _Narrow(e.Body, e.Parameters[0])).Where(n => n != null)
                    .Aggregate((QueryNode)null, (all, node) => all == null ? node : new BinaryOperatorNode(BinaryOperatorKind.And, all, node));
                return Task.FromResult(_client.Context.LocalStore.Read(TableName, filter).Select(i => _client.Deserialize<T>(i)));
            });
        }

        public IMobileServiceTableQuery<T> Where(Expression<Func<T, bool>> predicate) => CreateQuery().Where(predicate);

        public Task<List<T>> ToListAsync() => CreateQuery().ToListAsync();

        public Task<IEnumerable<T>> ToEnumerableAsync() => CreateQuery().ToEnumerableAsync();

        public Task PullAsync(string queryId, IMobileServiceTableQuery<T> query, PullOptions pullOptions)
            => _client.Context.PullAsync(TableName, queryId, _Filter(query), pullOptions, CancellationToken.None);

        /// <summary>
        /// The cancellation token is ignored here: the purge runs synchronously and an already
        /// completed task is returned. The library passes the token on to its asynchronous purge.
        /// </summary>
        public Task PurgeAsync(string queryId, IMobileServiceTableQuery<T> query, bool force, CancellationToken cancellationToken)
        {
            _client.Context.Purge(TableName, queryId, _Filter(query), force);
            return Task.CompletedTask;
        }

        public Task PurgeAsync(bool force) => PurgeAsync(null, null, force, CancellationToken.None);

        /// <summary>The SQL condition for the string equalities (member == value) among the predicate's &&-parts; the
        /// rows it selects are exactly those these parts accept. Other parts give null and are left to the predicate.</summary>
        private QueryNode _Narrow(Expression expression, ParameterExpression parameter)
        {
            if (expression is BinaryExpression binary && binary.NodeType == ExpressionType.AndAlso)
            {
                var left = _Narrow(binary.Left, parameter);
                var right = _Narrow(binary.Right, parameter);
                return left == null ? right : right == null ? left : new BinaryOperatorNode(BinaryOperatorKind.And, left, right);
            }
            if (expression is BinaryExpression equal && equal.NodeType == ExpressionType.Equal)
            {
                return _Equality(equal.Left, equal.Right, parameter) ?? _Equality(equal.Right, equal.Left, parameter);
            }
            return null;
        }

        private QueryNode _Equality(Expression member, Expression value, ParameterExpression parameter)
        {
            var usage = new ParameterUsage();
            usage.Visit(value);
            if (!(member is MemberExpression access) || access.Type != typeof(string) || usage.Found
                || (access.Expression != parameter && !(access.Expression is UnaryExpression convert && convert.NodeType == ExpressionType.Convert && convert.Operand == parameter)))
            {
                return null;
            }
            var contract = (JsonObjectContract)_client.SerializerSettings.ContractResolver.ResolveContract(typeof(T));
            var property = contract.Properties.FirstOrDefault(p => p.UnderlyingName == access.Member.Name && !p.Ignored && p.Converter == null);
            if (property == null)
            {
                return null;
            }
            object constant;
            try
            {
                constant = value is ConstantExpression constantExpression ? constantExpression.Value
                    : value is MemberExpression captured && captured.Expression is ConstantExpression closure && captured.Member is System.Reflection.FieldInfo field ? field.GetValue(closure.Value)
                    : Expression.Lambda(value).Compile().DynamicInvoke();
            }
            catch (System.Reflection.TargetInvocationException)
            {
                return null;
            }
            return new BinaryOperatorNode(BinaryOperatorKind.Equal, new MemberAccessNode(null, property.PropertyName), new ConstantNode(constant));
        }

        private sealed class ParameterUsage : ExpressionVisitor
        {
            internal bool Found { get; private set; }

            protected override Expression VisitParameter(ParameterExpression node)
            {
                Found = true;
                return node;
            }
        }

        private Func<JObject, bool> _Filter(IMobileServiceTableQuery<T> query)
        {
            var tableQuery = query as MobileServiceTableQuery<T>;
            return tableQuery == null || !tableQuery.IsFiltered ? (Func<JObject, bool>)null : item => tableQuery.Matches(_client.Deserialize<T>((JObject)item.DeepClone()));
        }
    }
}
