// Stand-in for the Azure Mobile client's SQLite offline store (Microsoft.Azure.Mobile.Client.SQLiteStore, not served
// here), written over Microsoft.Data.Sqlite: one table per item type (columns from its serialization contract, added
// to an existing file when missing) plus the system tables __operations, __errors and __config. Every value goes
// into SQL as a parameter; identifiers are quoted. Booleans are kept as 0/1, objects and arrays as JSON text, other
// values as JSON gives them (dates as round-trip text).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Data.Sqlite;
using Microsoft.WindowsAzure.MobileServices.Query;
using Microsoft.WindowsAzure.MobileServices.Sync;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Microsoft.WindowsAzure.MobileServices.SQLiteStore
{
    public class SQLiteException : Exception
    {
        public SQLiteException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    public class MobileServiceSQLiteStore : IDisposable
    {
        private enum ColumnKind { Value, Boolean, Json }

        private readonly string _fileName;
        private readonly object _lock = new object();
        private readonly Dictionary<string, Dictionary<string, ColumnKind>> _tables = new Dictionary<string, Dictionary<string, ColumnKind>>(StringComparer.OrdinalIgnoreCase);
        private SqliteConnection _connection;

        public MobileServiceSQLiteStore(string fileName)
        {
            _fileName = fileName;
            _DefineSystemTable(MobileServiceLocalSystemTables.OperationQueue, "kind", "state", "tableName", "itemId", "item", "createdAt", "sequence", "version");
            _DefineSystemTable(MobileServiceLocalSystemTables.SyncErrors, "httpStatus", "operationVersion", "operationKind", "tableName", "item", "rawResult");
            _DefineSystemTable(MobileServiceLocalSystemTables.Config, "value");
        }

        /// <summary>Defines the local table of an item type; call before the sync context is initialized.</summary>
        public void DefineTable<T>()
        {
            // The real store throws when a table is defined after it has been initialized. This
            // stub accepts a late definition, but Initialize has already created the tables by
            // then, so the new table does not exist in the file and SQL against it fails with
            // SQLiteException.
            var resolver = MobileServiceJsonSerializerSettings.SharedResolver;
            var columns = new Dictionary<string, ColumnKind>(StringComparer.OrdinalIgnoreCase) { [MobileServiceSystemColumns.Id] = ColumnKind.Value };
            foreach (var property in ((JsonObjectContract)resolver.ResolveContract(typeof(T))).Properties.Where(p => !p.Ignored && p.Readable))
            {
                columns[property.PropertyName] = _KindOf(property);
            }
            _tables[resolver.ResolveTableName(typeof(T))] = columns;
        }

        public Task<JToken> ReadAsync(MobileServiceTableQueryDescription query)
        {
            return Task.FromResult<JToken>(new JArray(Read(query.TableName, query.Filter)));
        }

        public Task DeleteAsync(MobileServiceTableQueryDescription query)
        {
            Delete(query);
            return Task.CompletedTask;
        }

        public Task DeleteAsync(string tableName, IEnumerable<string> ids)
        {
            Delete(tableName, ids);
            return Task.CompletedTask;
        }

        public void Dispose()
        {
            lock (_lock)
            {
                _connection?.Dispose();
                _connection = null;
            }
        }

        internal void Initialize()
        {
            _Run(() =>
            {
                foreach (var table in _tables)
                {
                    var columns = table.Value.Where(c => c.Key != MobileServiceSystemColumns.Id).ToList();
                    _Execute($"CREATE TABLE IF NOT EXISTS {_Quote(table.Key)} ({_Quote(MobileServiceSystemColumns.Id)} TEXT PRIMARY KEY{string.Concat(columns.Select(c => ", " + _ColumnDefinition(c.Key, c.Value)))})");
                    var existing = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                    using (var command = _connection.CreateCommand())
                    {
                        command.CommandText = $"PRAGMA table_info({_Quote(table.Key)})";
                        using (var reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                existing.Add(reader.GetString(1));
                            }
                        }
                    }
                    foreach (var column in columns.Where(c => !existing.Contains(c.Key)))
                    {
                        _Execute($"ALTER TABLE {_Quote(table.Key)} ADD COLUMN {_ColumnDefinition(column.Key, column.Value)}");
                    }
                }
                return 0;
            }, true);
        }

        internal List<JObject> Read(string tableName, string column, string value)
            => Read(tableName, column == null ? null : new BinaryOperatorNode(BinaryOperatorKind.Equal, new MemberAccessNode(null, column), new ConstantNode(value)));

        internal JObject Lookup(string tableName, string id) => Read(tableName, MobileServiceSystemColumns.Id, id).FirstOrDefault();

        internal void Delete(MobileServiceTableQueryDescription query)
        {
            _Run(() =>
            {
                using (var command = _connection.CreateCommand())
                {
                    command.CommandText = $"DELETE FROM {_Quote(query.TableName)}{_Where(command, query.Filter)}";
                    return command.ExecuteNonQuery();
                }
            });
        }

        internal void Delete(string tableName, IEnumerable<string> ids)
        {
            _Run(() =>
            {
                using (var transaction = _connection.BeginTransaction())
                using (var command = _connection.CreateCommand())
                {
                    command.CommandText = $"DELETE FROM {_Quote(tableName)} WHERE {_Quote(MobileServiceSystemColumns.Id)} = @id";
                    var parameter = command.Parameters.Add("@id", SqliteType.Text);
                    foreach (var id in ids)
                    {
                        parameter.Value = id;
                        command.ExecuteNonQuery();
                    }
                    transaction.Commit();
                    return 0;
                }
            });
        }

        /// <summary>Inserts the rows that are missing and sets the given columns; columns the table does not have are ignored.</summary>
        internal void Upsert(string tableName, IEnumerable<JObject> items)
        {
            // The real store's UpsertAsync takes an ignoreMissingColumns flag and throws on a
            // property with no defined column when that flag is false. This stub always skips such
            // properties.
            _Run(() =>
            {
                var columns = _Columns(tableName);
                using (var transaction = _connection.BeginTransaction())
                {
                    foreach (var item in items)
                    {
                        var id = (string)item[MobileServiceSystemColumns.Id];
                        using (var command = _connection.CreateCommand())
                        {
                            command.CommandText = $"INSERT OR IGNORE INTO {_Quote(tableName)} ({_Quote(MobileServiceSystemColumns.Id)}) VALUES (@id)";
                            command.Parameters.AddWithValue("@id", id);
                            var assignments = new List<string>();
                            foreach (var property in item.Properties())
                            {
                                if (columns.TryGetValue(property.Name, out var kind) && !string.Equals(property.Name, MobileServiceSystemColumns.Id, StringComparison.OrdinalIgnoreCase))
                                {
                                    var name = "@p" + assignments.Count;
                                    assignments.Add($"{_Quote(property.Name)} = {name}");
                                    command.Parameters.AddWithValue(name, _ToSql(property.Value, kind));
                                }
                            }
                            if (assignments.Count > 0)
                            {
                                command.CommandText += $"; UPDATE {_Quote(tableName)} SET {string.Join(", ", assignments)} WHERE {_Quote(MobileServiceSystemColumns.Id)} = @id";
                            }
                            command.ExecuteNonQuery();
                        }
                    }
                    transaction.Commit();
                }
                return 0;
            });
        }

        internal List<JObject> Read(string tableName, QueryNode filter)
        {
            return _Run(() =>
            {
                var columns = _Columns(tableName);
                var result = new List<JObject>();
                using (var command = _connection.CreateCommand())
                {
                    command.CommandText = $"SELECT * FROM {_Quote(tableName)}{_Where(command, filter)}";
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var item = new JObject();
                            for (int i = 0; i < reader.FieldCount; i++)
                            {
                                columns.TryGetValue(reader.GetName(i), out var kind);
                                item[reader.GetName(i)] = _FromSql(reader.GetValue(i), kind);
                            }
                            result.Add(item);
                        }
                    }
                }
                return result;
            });
        }

        private Dictionary<string, ColumnKind> _Columns(string tableName)
        {
            if (!_tables.TryGetValue(tableName, out var columns))
            {
                throw new InvalidOperationException($"Table with name '{tableName}' is not defined.");
            }
            return columns;
        }

        private TResult _Run<TResult>(Func<TResult> action, bool open = false)
        {
            lock (_lock)
            {
                if (_connection == null && !open)
                {
                    throw new InvalidOperationException("The local store is not initialized or was disposed.");
                }
                try
                {
                    if (_connection == null)
                    {
                        _connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = _fileName }.ToString());
                        _connection.Open();
                    }
                    return action();
                }
                catch (SqliteException e)
                {
                    throw new SQLiteException(e.Message, e);
                }
            }
        }

        private void _Execute(string sql)
        {
            using (var command = _connection.CreateCommand())
            {
                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
        }

        private static string _Where(SqliteCommand command, QueryNode filter)
            => filter == null ? string.Empty : " WHERE " + _ToSql(command, filter);

        private static string _ToSql(SqliteCommand command, QueryNode node)
        {
            switch (node)
            {
                case BinaryOperatorNode binary:
                    return $"({_ToSql(command, binary.LeftOperand)} {(binary.OperatorKind == BinaryOperatorKind.And ? "AND" : "IS")} {_ToSql(command, binary.RightOperand)})";
                case MemberAccessNode member:
                    return _Quote(member.MemberName);
                case ConstantNode constant:
                    var name = "@q" + command.Parameters.Count;
                    command.Parameters.AddWithValue(name, constant.Value is bool flag ? (flag ? 1 : 0) : constant.Value ?? DBNull.Value);
                    return name;
                default:
                    throw new NotSupportedException($"Query node {node.GetType().Name} is not supported by the local store.");
            }
        }

        private void _DefineSystemTable(string tableName, params string[] columns)
        {
            var definition = new Dictionary<string, ColumnKind>(StringComparer.OrdinalIgnoreCase) { [MobileServiceSystemColumns.Id] = ColumnKind.Value };
            foreach (var column in columns)
            {
                definition[column] = column == "item" ? ColumnKind.Json : ColumnKind.Value;
            }
            _tables[tableName] = definition;
        }

        private static ColumnKind _KindOf(JsonProperty property)
        {
            var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            if (type == typeof(bool))
            {
                return ColumnKind.Boolean;
            }
            if (property.Converter != null || type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
                || type == typeof(DateTime) || type == typeof(DateTimeOffset) || type == typeof(TimeSpan) || type == typeof(Guid)
                || type == typeof(byte[]) || type == typeof(Uri))
            {
                return ColumnKind.Value;
            }
            return ColumnKind.Json;
        }

        /// <summary>
        /// Value columns get no declared type, so SQLite keeps each value with the type it was
        /// bound with. The real store declares a column type derived from the property type.
        /// </summary>
        private static string _ColumnDefinition(string name, ColumnKind kind)
            => _Quote(name) + (kind == ColumnKind.Boolean ? " INTEGER" : kind == ColumnKind.Json ? " TEXT" : string.Empty);

        private static string _Quote(string identifier) => "\"" + identifier.Replace("\"", "\"\"") + "\"";

        private static object _ToSql(JToken token, ColumnKind kind)
        {
            if (token == null || token.Type == JTokenType.Null || token.Type == JTokenType.Undefined)
            {
                return DBNull.Value;
            }
            if (kind == ColumnKind.Json || token is JContainer)
            {
                return token.ToString(Formatting.None);
            }
            var value = ((JValue)token).Value;
            switch (token.Type)
            {
                case JTokenType.Boolean:
                    return (bool)value ? 1 : 0;
                case JTokenType.Integer:
                    return value is System.Numerics.BigInteger ? value.ToString() : Convert.ToInt64(value, CultureInfo.InvariantCulture);
                case JTokenType.Float:
                    return Convert.ToDouble(value, CultureInfo.InvariantCulture);
                case JTokenType.Date:
                    // The real store writes dates as a REAL count of seconds since the Unix epoch.
                    // This stub writes round-trip text, so a date read back through _FromSql comes
                    // out as a string JValue.
                    return value is DateTimeOffset dateTimeOffset ? dateTimeOffset.ToString("o", CultureInfo.InvariantCulture) : ((DateTime)value).ToString("o", CultureInfo.InvariantCulture);
                case JTokenType.Bytes:
                    return Convert.ToBase64String((byte[])value);
                default:
                    return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        private static JToken _FromSql(object value, ColumnKind kind)
        {
            if (value == null || value is DBNull)
            {
                return JValue.CreateNull();
            }
            if (kind == ColumnKind.Boolean && value is long number)
            {
                return new JValue(number != 0);
            }
            if (kind == ColumnKind.Json && value is string json)
            {
                using (var reader = new JsonTextReader(new System.IO.StringReader(json)) { DateParseHandling = DateParseHandling.None })
                {
                    return JToken.Load(reader);
                }
            }
            return new JValue(value);
        }
    }
}
