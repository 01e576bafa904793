// Stand-in for the Azure Mobile client's offline sync context (Microsoft.Azure.Mobile.Client, namespace .Sync, not
// served here): the operation queue in __operations (one entry per item, collapsed: insert+update stays an insert,
// insert+delete drops the entry, update+delete becomes a delete), push in queue order through the sync handler with
// failed operations kept and recorded in __errors, pull with paging (incremental on updatedAt with the delta token in
// __config when a query id is given, full otherwise) and purge.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.WindowsAzure.MobileServices.Query;
using Microsoft.WindowsAzure.MobileServices.SQLiteStore;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Microsoft.WindowsAzure.MobileServices.Sync
{
    public static class MobileServiceLocalSystemTables
    {
        public const string OperationQueue = "__operations";
        public const string SyncErrors = "__errors";
        public const string Config = "__config";
    }

    public enum MobileServiceTableOperationKind
    {
        Insert,
        Update,
        Delete
    }

    public enum MobileServiceTableOperationState
    {
        Pending,
        Attempted,
        Failed
    }

    public enum MobileServicePushStatus
    {
        Complete,
        InternalError,
        CancelledByToken,
        CancelledByNetworkError,
        CancelledByAuthenticationError,
        CancelledByOperation
    }

    public class PullOptions
    {
        public int MaxPageSize { get; set; } = 50;
    }

    public interface IMobileServiceTableOperation
    {
        MobileServiceTableOperationKind Kind { get; }
        IMobileServiceTable Table { get; }
        JObject Item { get; }
        Task<JObject> ExecuteAsync();
        void AbortPush();
    }

    public interface IMobileServiceSyncHandler
    {
        Task<JObject> ExecuteTableOperationAsync(IMobileServiceTableOperation operation);
        Task OnPushCompleteAsync(MobileServicePushCompletionResult result);
    }

    /// <summary>A failed push operation as kept in __errors.</summary>
    public class MobileServiceTableOperationError
    {
        [JsonProperty("id")]
        public string Id { get; private set; }

        [JsonProperty("httpStatus")]
        public HttpStatusCode? Status { get; private set; }

        [JsonProperty("operationKind")]
        public MobileServiceTableOperationKind OperationKind { get; private set; }

        [JsonProperty("tableName")]
        public string TableName { get; private set; }

        [JsonProperty("item")]
        public JObject Item { get; private set; }

        [JsonProperty("rawResult")]
        public string RawResult { get; private set; }

        [JsonIgnore]
        public JObject Result
        {
            get
            {
                try
                {
                    return MobileServiceClient.ParseJson(RawResult) as JObject;
                }
                catch (JsonException)
                {
                    return null;
                }
            }
        }

        [JsonIgnore]
        public bool Handled { get; set; }
    }

    public class MobileServicePushCompletionResult
    {
        internal MobileServicePushCompletionResult(MobileServicePushStatus status, IList<MobileServiceTableOperationError> errors)
        {
            Status = status;
            Errors = new ReadOnlyCollection<MobileServiceTableOperationError>(errors);
        }

        public MobileServicePushStatus Status { get; private set; }

        public ReadOnlyCollection<MobileServiceTableOperationError> Errors { get; private set; }
    }

    public class MobileServicePushFailedException : Exception
    {
        public MobileServicePushFailedException(MobileServicePushCompletionResult pushResult, Exception innerException)
            : base("Push operation has failed. See the PushResult for details.", innerException)
        {
            PushResult = pushResult;
        }

        public MobileServicePushCompletionResult PushResult { get; private set; }
    }

    public interface IMobileServiceSyncContext
    {
        bool IsInitialized { get; }
        MobileServiceSQLiteStore Store { get; }
        long PendingOperations { get; }
        Task InitializeAsync(MobileServiceSQLiteStore store, IMobileServiceSyncHandler handler);
        Task PushAsync(CancellationToken cancellationToken = default);
    }

    internal sealed class MobileServiceSyncContext : IMobileServiceSyncContext
    {
        private const string OperationQueue = MobileServiceLocalSystemTables.OperationQueue;
        private readonly MobileServiceClient _client;
        private readonly object _queueLock = new object();
        private readonly SemaphoreSlim _pushLock = new SemaphoreSlim(1, 1);
        private IMobileServiceSyncHandler _handler;
        private long _sequence;

        internal MobileServiceSyncContext(MobileServiceClient client)
        {
            _client = client;
        }

        public bool IsInitialized { get; private set; }

        public MobileServiceSQLiteStore Store { get; private set; }

        internal MobileServiceSQLiteStore LocalStore
        {
            get
            {
                _EnsureInitialized();
                return Store;
            }
        }

        public long PendingOperations => IsInitialized ? Store.Read(OperationQueue, null, null).Count : 0;

        public Task InitializeAsync(MobileServiceSQLiteStore store, IMobileServiceSyncHandler handler)
        {
            store.Initialize();
            Store = store;
            // A null handler is kept as null here, so any later push ends in a
            // NullReferenceException when the handler is called. The library instead falls back to
            // its default MobileServiceSyncHandler when no handler is given.
            _handler = handler;
            _sequence = store.Read(OperationQueue, null, null).Select(o => (long)o["sequence"]).DefaultIfEmpty(0).Max();
            IsInitialized = true;
            return Task.CompletedTask;
        }

        public Task PushAsync(CancellationToken cancellationToken = default) => _PushAsync(null, cancellationToken);

        /// <summary>Queues the operation, collapsing it with the item's queued one, and applies it to the local table.</summary>
        internal void Enqueue(string tableName, MobileServiceTableOperationKind kind, JObject item)
        {
            _EnsureInitialized();
            var itemId = (string)item[MobileServiceSystemColumns.Id];
            lock (_queueLock)
            {
                var existing = _Operations(tableName).FirstOrDefault(o => (string)o["itemId"] == itemId);
                if (kind == MobileServiceTableOperationKind.Insert && existing == null && Store.Lookup(tableName, itemId) != null)
                {
                    throw new InvalidOperationException($"An item with id '{itemId}' already exists in table '{tableName}'.");
                }
                if (existing == null)
                {
                    Store.Upsert(OperationQueue, new[]
                    {
                        new JObject
                        {
                            ["id"] = Guid.NewGuid().ToString(), ["kind"] = (int)kind, ["state"] = (int)MobileServiceTableOperationState.Pending,
                            ["tableName"] = tableName, ["itemId"] = itemId, ["item"] = item, ["createdAt"] = DateTimeOffset.UtcNow,
                            ["sequence"] = ++_sequence, ["version"] = 1
                        }
                    });
                }
                else
                {
                    var queued = (MobileServiceTableOperationKind)(long)existing["kind"];
                    if (queued == MobileServiceTableOperationKind.Insert && kind == MobileServiceTableOperationKind.Delete)
                    {
                        Store.Delete(OperationQueue, new[] { (string)existing["id"] });
                    }
                    else if (kind != MobileServiceTableOperationKind.Insert && queued != MobileServiceTableOperationKind.Delete)
                    {
                        existing["kind"] = (int)(kind == MobileServiceTableOperationKind.Delete ? kind : queued);
                        existing["item"] = item;
                        existing["version"] = (long)existing["version"] + 1;
                        Store.Upsert(OperationQueue, new[] { existing });
                    }
                    else
                    {
                        throw new InvalidOperationException($"A {queued.ToString().ToLowerInvariant()} operation on the item is already in the queue.");
                    }
                }
                if (kind == MobileServiceTableOperationKind.Delete)
                {
                    Store.Delete(tableName, new[] { itemId });
                }
                else
                {
                    Store.Upsert(tableName, new[] { item });
                }
            }
        }

        /// <summary>Pushes the table's queued operations first, then reads pages of the table from the backend until one
        /// comes back empty: rows marked deleted are removed, the others upserted, rows with a queued operation kept.
        /// With a query id the pull is incremental (updatedAt ge the stored delta token, ordered by updatedAt).</summary>
        internal async Task PullAsync(string tableName, string queryId, Func<JObject, bool> filter, PullOptions options, CancellationToken cancellationToken)
        {
            _EnsureInitialized();
            if (_Operations(tableName).Count > 0)
            {
                await _PushAsync(tableName, cancellationToken);
            }
            var key = _DeltaTokenKey(tableName, queryId);
            DateTimeOffset? deltaToken = null;
            if (key != null)
            {
                var stored = (string)Store.Lookup(MobileServiceLocalSystemTables.Config, key)?["value"];
                deltaToken = stored == null ? DateTimeOffset.FromUnixTimeSeconds(0) : DateTimeOffset.Parse(stored, CultureInfo.InvariantCulture);
            }
            var pageSize = options?.MaxPageSize ?? new PullOptions().MaxPageSize;
            var skip = 0;
            while (true)
            {
                var query = deltaToken.HasValue
                    ? "$filter=" + Uri.EscapeDataString($"(updatedAt ge datetimeoffset'{deltaToken.Value.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffffffzzz", CultureInfo.InvariantCulture)}')") + "&$orderby=updatedAt&"
                    : string.Empty;
                // Only the delta-token condition goes into the request, and the pull query's own
                // conditions are never sent. So every row of the table is read, and the query
                // filter only decides which received rows are upserted locally. The library
                // instead adds the query's $filter to the request.
                var page = await _client.SendTableRequestAsync(HttpMethod.Get, tableName, $"?{query}$skip={skip}&$top={pageSize}&__includeDeleted=true", null, cancellationToken);
                var items = (page as JArray ?? page?["results"] as JArray ?? new JArray()).OfType<JObject>().ToList();
                if (items.Count == 0)
                {
                    break;
                }
                lock (_queueLock)
                {
                    var pending = new HashSet<string>(_Operations(tableName).Select(o => (string)o["itemId"]));
                    var received = items.Where(i => !pending.Contains((string)i[MobileServiceSystemColumns.Id])).ToList();
                    var deleted = received.Where(i => i[MobileServiceSystemColumns.Deleted]?.Type == JTokenType.Boolean && (bool)i[MobileServiceSystemColumns.Deleted]).ToList();
                    Store.Delete(tableName, deleted.Select(i => (string)i[MobileServiceSystemColumns.Id]));
                    Store.Upsert(tableName, received.Except(deleted).Where(i => filter == null || filter(i)));
                }
                if (deltaToken.HasValue)
                {
                    var latest = items.Select(i => (string)i[MobileServiceSystemColumns.UpdatedAt]).Where(s => s != null)
                        .Select(s => DateTimeOffset.Parse(s, CultureInfo.InvariantCulture)).DefaultIfEmpty(deltaToken.Value).Max();
                    if (latest > deltaToken.Value)
                    {
                        deltaToken = latest;
                        Store.Upsert(MobileServiceLocalSystemTables.Config, new[] { new JObject { ["id"] = key, ["value"] = latest.ToString("o", CultureInfo.InvariantCulture) } });
                        skip = 0;
                        continue;
                    }
                }
                skip += items.Count;
            }
        }

        /// <summary>Deletes the table's local rows (those the filter selects, or all), and with a query id its delta token.
        /// Refused while the table has queued operations unless forced; forced, it drops them.</summary>
        internal void Purge(string tableName, string queryId, Func<JObject, bool> filter, bool force)
        {
            _EnsureInitialized();
            lock (_queueLock)
            {
                var operations = _Operations(tableName);
                if (operations.Count > 0 && !force)
                {
                    throw new InvalidOperationException("The table cannot be purged because it has pending operations.");
                }
                Store.Delete(OperationQueue, operations.Select(o => (string)o["id"]));
                if (queryId != null)
                {
                    Store.Delete(MobileServiceLocalSystemTables.Config, new[] { _DeltaTokenKey(tableName, queryId) });
                }
                if (filter == null)
                {
                    Store.Delete(new MobileServiceTableQueryDescription(tableName));
                }
                else
                {
                    Store.Delete(tableName, Store.Read(tableName, null, null).Where(filter).Select(i => (string)i[MobileServiceSystemColumns.Id]).ToList());
                }
            }
        }

        /// <summary>Sends the queued operations (all, or one table's) in queue order through the sync handler. A failed
        /// operation stays queued and is recorded in __errors; a network, authentication or aborted failure stops the
        /// push. Any failure ends in MobileServicePushFailedException after OnPushCompleteAsync.</summary>
        private async Task _PushAsync(string tableName, CancellationToken cancellationToken)
        {
            _EnsureInitialized();
            await _pushLock.WaitAsync(cancellationToken);
            try
            {
                var errors = new List<MobileServiceTableOperationError>();
                var status = MobileServicePushStatus.Complete;
                Exception failure = null;
                var queryErrors = new MobileServiceTableQueryDescription(MobileServiceLocalSystemTables.SyncErrors);
                if (tableName != null)
                {
                    queryErrors.Filter = new BinaryOperatorNode(BinaryOperatorKind.Equal, new MemberAccessNode(null, "tableName"), new ConstantNode(tableName));
                }
                Store.Delete(queryErrors);
                var operations = (tableName == null ? Store.Read(OperationQueue, null, null) : _Operations(tableName)).OrderBy(o => (long)o["sequence"]).ToList();
                foreach (var queued in operations)
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        status = MobileServicePushStatus.CancelledByToken;
                        break;
                    }
                    var record = Store.Lookup(OperationQueue, (string)queued["id"]);
                    if (record == null)
                    {
                        continue;
                    }
                    _SetState(record, MobileServiceTableOperationState.Attempted);
                    var operation = new MobileServiceTableOperation(_client, record, cancellationToken);
                    try
                    {
                        var result = await _handler.ExecuteTableOperationAsync(operation);
                        _Complete(record, operation.Kind, result);
                    }
                    catch (PushAbortedException)
                    {
                        _SetState(record, MobileServiceTableOperationState.Pending);
                        status = MobileServicePushStatus.CancelledByOperation;
                        break;
                    }
                    catch (MobileServiceInvalidOperationException e) when (e.Response?.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        _SetState(record, MobileServiceTableOperationState.Failed);
                        status = MobileServicePushStatus.CancelledByAuthenticationError;
                        failure = e;
                        break;
                    }
                    catch (MobileServiceInvalidOperationException e)
                    {
                        _SetState(record, MobileServiceTableOperationState.Failed);
                        errors.Add(await _RecordErrorAsync(record, e));
                    }
                    catch (Exception e) when (e is HttpRequestException || e is OperationCanceledException)
                    {
                        _SetState(record, MobileServiceTableOperationState.Pending);
                        status = cancellationToken.IsCancellationRequested ? MobileServicePushStatus.CancelledByToken : MobileServicePushStatus.CancelledByNetworkError;
                        failure = e;
                        break;
                    }
                    catch (Exception e)
                    {
                        _SetState(record, MobileServiceTableOperationState.Failed);
                        status = MobileServicePushStatus.InternalError;
                        failure = e;
                        break;
                    }
                }
                var pushResult = new MobileServicePushCompletionResult(status, errors);
                await _handler.OnPushCompleteAsync(pushResult);
                if (status != MobileServicePushStatus.Complete || errors.Count > 0)
                {
                    throw new MobileServicePushFailedException(pushResult, failure);
                }
            }
            finally
            {
                _pushLock.Release();
            }
        }

        /// <summary>Removes a pushed operation unless the item changed meanwhile, and keeps the server's item locally.</summary>
        private void _Complete(JObject record, MobileServiceTableOperationKind kind, JObject result)
        {
            lock (_queueLock)
            {
                var current = Store.Lookup(OperationQueue, (string)record["id"]);
                if (current == null || (long)current["version"] != (long)record["version"])
                {
                    return;
                }
                Store.Delete(OperationQueue, new[] { (string)record["id"] });
                if (result != null && kind != MobileServiceTableOperationKind.Delete)
                {
                    Store.Upsert((string)record["tableName"], new[] { result });
                }
            }
        }

        private async Task<MobileServiceTableOperationError> _RecordErrorAsync(JObject record, MobileServiceInvalidOperationException exception)
        {
            var error = new JObject
            {
                ["id"] = Guid.NewGuid().ToString(),
                ["httpStatus"] = exception.Response == null ? null : (int?)exception.Response.StatusCode,
                ["operationVersion"] = record["version"],
                ["operationKind"] = record["kind"],
                ["tableName"] = record["tableName"],
                ["item"] = record["item"],
                ["rawResult"] = exception.Response?.Content == null ? null : await exception.Response.Content.ReadAsStringAsync()
            };
            Store.Upsert(MobileServiceLocalSystemTables.SyncErrors, new[] { error });
            return error.ToObject<MobileServiceTableOperationError>();
        }

        private void _SetState(JObject record, MobileServiceTableOperationState state)
        {
            lock (_queueLock)
            {
                if (Store.Lookup(OperationQueue, (string)record["id"]) != null)
                {
                    Store.Upsert(OperationQueue, new[] { new JObject { ["id"] = record["id"], ["state"] = (int)state } });
                }
            }
        }

        private List<JObject> _Operations(string tableName) => Store.Read(OperationQueue, "tableName", tableName);

        private static string _DeltaTokenKey(string tableName, string queryId) => queryId == null ? null : $"deltaToken|{tableName}|{queryId}";

        private void _EnsureInitialized()
        {
            if (!IsInitialized)
            {
                throw new InvalidOperationException("SyncContext is not yet initialized.");
            }
        }
    }

    internal sealed class PushAbortedException : Exception
    {
    }

    /// <summary>A queued operation handed to the sync handler; ExecuteAsync sends it to the backend.</summary>
    internal sealed class MobileServiceTableOperation : IMobileServiceTableOperation
    {
        private readonly MobileServiceClient _client;
        private readonly CancellationToken _cancellationToken;

        internal MobileServiceTableOperation(MobileServiceClient client, JObject record, CancellationToken cancellationToken)
        {
            _client = client;
            _cancellationToken = cancellationToken;
            Kind = (MobileServiceTableOperationKind)(long)record["kind"];
            Table = new MobileServiceTable((string)record["tableName"]);
            Item = (JObject)record["item"];
        }

        public MobileServiceTableOperationKind Kind { get; }

        public IMobileServiceTable Table { get; }

        public JObject Item { get; }

        public async Task<JObject> ExecuteAsync()
        {
            var id = "/" + Uri.EscapeDataString((string)Item[MobileServiceSystemColumns.Id]);
            switch (Kind)
            {
                case MobileServiceTableOperationKind.Insert:
                    return await _client.SendTableRequestAsync(HttpMethod.Post, Table.TableName, string.Empty, Item, _cancellationToken) as JObject;
                case MobileServiceTableOperationKind.Update:
                    return await _client.SendTableRequestAsync(HttpMethod.Patch, Table.TableName, id, Item, _cancellationToken) as JObject;
                default:
                    try
                    {
                        await _client.SendTableRequestAsync(HttpMethod.Delete, Table.TableName, id, Item, _cancellationToken);
                    }
                    catch (MobileServiceInvalidOperationException e) when (e.Response?.StatusCode == HttpStatusCode.NotFound)
                    {
                    }
                    return null;
            }
        }

        public void AbortPush()
        {
            throw new PushAbortedException();
        }
    }
}
