// Stands in for the Azure Mobile Apps backend: /.auth/login/aad, the table protocol for the synced tables and the custom APIs,
// with data kept per scope and client and the user's own rows limited to the signed-in user.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;

namespace CALLAREL.Servers
{
    public static class MobileBackend
    {
        private const int MaxTop = 1000;
        private static readonly string[] SystemProperties = { "version", "createdAt", "updatedAt", "deleted" };
        private static readonly Regex UpdatedAtFilter = new Regex(@"^\(*\s*(updatedAt|createdAt)\s+(ge|gt|le|lt|eq)\s+datetimeoffset'([^']+)'\s*\)*$");
        private static readonly Regex Substringof = new Regex(@"substringof\('((?:[^']|'')*)',\s*(\w+)\)");

        /// <summary>
        /// The signed-in user, the tables of the scope and client from the request headers, and the user's employee id there.
        /// </summary>
        private class Caller
        {
            public string Upn;
            public string PartitionKey;
            public Dictionary<string, Dictionary<string, JObject>> Tables;
            public string EmployeeId;
        }

        public static void Map(WebApplication app, ServerState state)
        {
            var backend = app.MapGroup(Discovery.PathOf(state, "ALTEVO.Cloud.CALLAREL.Planning.MobileBackend") + "/");

            backend.MapPost(".auth/login/aad", async (HttpRequest request) =>
            {
                // The Azure AD token's payload is read without checking its signature, issuer or
                // audience; only its expiry is tested. Any unexpired JWT with an oid and a user
                // name signs in here, unlike App Service Authentication, which validates the token
                // before it issues its own.
                var aad = Tokens.ReadPayload((string)((await ServerState.ReadBody(request)) as JObject)?["access_token"]);
                string upn = (string)(aad?["upn"] ?? aad?["unique_name"] ?? aad?["preferred_username"]);
                if (aad?["oid"] == null || upn == null)
                    return ServerState.Error(401, "A valid Azure AD access token is required.");
                var now = DateTimeOffset.UtcNow;
                var payload = new JObject { ["sub"] = aad["oid"], ["oid"] = aad["oid"], ["upn"] = upn, ["tid"] = aad["tid"], ["iat"] = now.ToUnixTimeSeconds(), ["exp"] = now.AddHours(12).ToUnixTimeSeconds() };
                return ServerState.Json(new JObject { ["authenticationToken"] = Tokens.Issue(payload, state.Key), ["user"] = new JObject { ["userId"] = aad["oid"] } });
            });

            backend.MapGet("tables/{table}", (HttpRequest request, string table) => Handle(state, request, table, (caller, rows) => Query(state, request, caller, table, rows)));
            backend.MapGet("tables/{table}/{id}", (HttpRequest request, string table, string id) => Handle(state, request, table, (caller, rows) =>
                rows.TryGetValue(id, out var row) && Visible(state, caller, table, row) && (!(bool)row["deleted"] || request.Query["__includeDeleted"] == "true")
                    ? ServerState.Json(row) : ServerState.Error(404, "Not found.")));
            backend.MapPost("tables/{table}", async (HttpRequest request, HttpResponse response, string table) =>
            {
                var body = await ServerState.ReadBody(request) as JObject;
                return Handle(state, request, table, (caller, rows) => body == null ? ServerState.Error(400, "Bad Request: a JSON object is required.") : Insert(state, response, caller, table, rows, body));
            });
            backend.MapMethods("tables/{table}/{id}", new[] { "PATCH" }, async (HttpRequest request, HttpResponse response, string table, string id) =>
            {
                var body = await ServerState.ReadBody(request) as JObject;
                return Handle(state, request, table, (caller, rows) => body == null ? ServerState.Error(400, "Bad Request: a JSON object is required.") : Change(state, request, response, caller, table, rows, id, body));
            });
            backend.MapDelete("tables/{table}/{id}", (HttpRequest request, HttpResponse response, string table, string id) =>
                Handle(state, request, table, (caller, rows) => Change(state, request, response, caller, table, rows, id, null)));

            backend.MapGet("api/SyncTable", (HttpRequest request) => Handle(state, request, null, (caller, _) =>
            {
                var result = new JObject();
                foreach (var table in caller.Tables)
                {
                    var stamps = table.Value.Values.Where(r => Visible(state, caller, table.Key, r)).Select(r => (string)r["updatedAt"]).ToList();
                    if (stamps.Count > 0)
                        result[table.Key] = stamps.Max(StringComparer.Ordinal);
                }
                return ServerState.Json(result);
            }));
            backend.MapGet("api/DbInfo", (HttpRequest request) => Handle(state, request, null, (caller, _) => ServerState.Json(new JObject { ["CreatedAt"] = state.Data["DbCreatedAt"] })));
            backend.MapGet("api/ExpirationInfo", (HttpRequest request) => Handle(state, request, null, (caller, _) => ServerState.Json(state.Data["Expiration"])));
            backend.MapGet("api/IsdmConfigurationContact", (HttpRequest request) => Handle(state, request, "IsdmConfigurationContact", (caller, rows) => SearchContacts(request.Query["$filter"], rows)));
            backend.MapGet("api/ServiceSystem", (HttpRequest request) => Handle(state, request, "IsdmConfigurationSystem", (caller, rows) =>
            {
                string locationId = request.Query["locationId"];
                var contacts = caller.Tables["IsdmConfigurationContact"];
                return ServerState.Json(Live(rows.Values).Where(s => locationId == null || (string)s["IndmLocationId"] == locationId).Select(s =>
                {
                    contacts.TryGetValue((string)s["IndmLocationId"] ?? "", out var location);
                    return new JObject
                    {
                        ["Id"] = s["id"], ["LocalId"] = s["GedmLocalId"], ["Name"] = s["GedmName"], ["SerialNumber"] = s["IndmSerialNumber"],
                        ["Street"] = location?["IndmStreet"], ["City"] = location?["IndmCity"], ["PostCode"] = location?["IndmPostCode"]
                    };
                }).ToList());
            }));
            backend.MapGet("api/ServiceSystem/{id}", (HttpRequest request, string id) => Handle(state, request, "IsdmConfigurationSystem", (caller, rows) =>
            {
                if (!rows.TryGetValue(id, out var system) || (bool)system["deleted"])
                    return ServerState.Error(404, $"System {id} does not exist.");
                var systemContacts = Live(caller.Tables["IsdmConfigurationSystemContact"].Values).Where(c => (string)c["IsdmConfigurationSystemId"] == id).ToList();
                var contactIds = systemContacts.Select(c => (string)c["SystemContactId"]).ToHashSet();
                return ServerState.Json(new JObject
                {
                    ["ServiceSystem"] = system,
                    ["SystemAttachments"] = new JArray(Live(caller.Tables["IndmConfigurationAttachment"].Values).Where(a => (string)a["IndmConfigurationSystemId"] == id)),
                    ["SystemContacts"] = new JArray(systemContacts),
                    ["ConfigurationSystemContacts"] = new JArray(Live(caller.Tables["IsdmConfigurationContact"].Values).Where(c => contactIds.Contains((string)c["id"])))
                });
            }));
            backend.MapPost("api/Snapshot/CreateSnapshot", async (HttpRequest request) =>
            {
                var body = await ServerState.ReadBody(request) as JObject;
                return Handle(state, request, null, (caller, _) =>
                {
                    string path = (string)body?["MobileClientDataFilePath"];
                    if (path == null || !path.StartsWith(caller.PartitionKey + "/") || !state.Blobs.ContainsKey(Blobs.Snapshots + "/" + path))
                        return ServerState.Error(400, "Bad Request: MobileClientDataFilePath must name an uploaded snapshot of this scope and client.");
                    var snapshot = new JObject { ["Upn"] = caller.Upn, ["Timestamp"] = body["Timestamp"], ["DeviceInfo"] = body["DeviceInfo"], ["MobileClientDataFilePath"] = path };
                    state.Snapshots.Add(snapshot);
                    return ServerState.Json(snapshot, 201);
                });
            });
        }

        /// <summary>
        /// Checks the backend token (X-ZUMO-AUTH) and the scope and client headers, finds the table, and runs the action
        /// under the store's lock.
        /// </summary>
        private static IResult Handle(ServerState state, HttpRequest request, string table, Func<Caller, Dictionary<string, JObject>, IResult> action)
        {
            var token = Tokens.Verify(request.Headers["X-ZUMO-AUTH"], state.Key);
            if (token == null)
                return ServerState.Error(401, "Unauthorized: a valid X-ZUMO-AUTH token is required.");
            string scopeId = request.Headers["ScopeId"], clientId = request.Headers["ClientId"];
            var tables = state.Partition(token, scopeId, clientId);
            if (tables == null)
                return ServerState.Error(403, "The scope and client are not part of the user's tenant.");
            lock (state.Sync)
            {
                var caller = new Caller { Upn = (string)token["upn"], PartitionKey = ServerState.PartitionKey(scopeId, clientId), Tables = tables };
                caller.EmployeeId = (string)Live(tables["IsdmConfigurationEmployeeResource"].Values)
                    .FirstOrDefault(e => string.Equals((string)e["IndmLogin"], caller.Upn, StringComparison.OrdinalIgnoreCase))?["id"];
                Dictionary<string, JObject> rows = null;
                if (table != null && !tables.TryGetValue(table, out rows))
                    return ServerState.Error(404, $"Table {table} does not exist.");
                return action(caller, rows);
            }
        }

        private static IEnumerable<JObject> Live(IEnumerable<JObject> rows)
        {
            return rows.Where(r => !(bool)r["deleted"]);
        }

        /// <summary>
        /// Rows of the user's own tables (times, vacations, task view, calendar) belong to employees (any of the listed fields) or to a user.
        /// </summary>
        private static bool Visible(ServerState state, Caller caller, string table, JObject row)
        {
            var employeeFields = state.Data["EmployeeOwnedTables"][table];
            string userField = (string)state.Data["UserOwnedTables"][table];
            return (employeeFields == null || (caller.EmployeeId != null && employeeFields.Any(f => (string)row[(string)f] == caller.EmployeeId)))
                && (userField == null || string.Equals((string)row[userField], caller.Upn, StringComparison.OrdinalIgnoreCase));
        }

        private static IResult Query(ServerState state, HttpRequest request, Caller caller, string table, Dictionary<string, JObject> rows)
        {
            var result = rows.Values.Where(r => Visible(state, caller, table, r));
            if (request.Query["__includeDeleted"] != "true")
                result = Live(result);
            string filter = request.Query["$filter"];
            if (!string.IsNullOrWhiteSpace(filter))
            {
                var match = UpdatedAtFilter.Match(filter.Trim());
                // Only a single comparison of updatedAt or createdAt with a datetimeoffset literal
                // is accepted, and any other $filter gets a 400. The real table protocol takes
                // general OData filters on any column.
                if (!match.Success || !DateTimeOffset.TryParse(match.Groups[3].Value.Replace(' ', '+'), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out var bound))
                    return ServerState.Error(400, "Bad Request: only filters on updatedAt or createdAt with a datetimeoffset are supported.");
                string field = match.Groups[1].Value, op = match.Groups[2].Value;
                result = result.Where(r =>
                {
                    int c = DateTimeOffset.Parse((string)r[field], CultureInfo.InvariantCulture).CompareTo(bound);
                    return op == "ge" ? c >= 0 : op == "gt" ? c > 0 : op == "le" ? c <= 0 : op == "lt" ? c < 0 : c == 0;
                });
            }
            IOrderedEnumerable<JObject> ordered = null;
            foreach (string clause in ((string)request.Query["$orderby"] ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries))
            {
                var parts = clause.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                bool descending = parts.Length > 1 && parts[1] == "desc";
                Func<JObject, JToken> key = r => r[parts[0]];
                ordered = ordered == null
                    ? (descending ? result.OrderByDescending(key, TokenComparer.Instance) : result.OrderBy(key, TokenComparer.Instance))
                    : (descending ? ordered.ThenByDescending(key, TokenComparer.Instance) : ordered.ThenBy(key, TokenComparer.Instance));
            }
            result = (ordered ?? result.OrderBy(r => 0)).ThenBy(r => (string)r["id"], StringComparer.Ordinal);
            int.TryParse(request.Query["$skip"], out int skip);
            int top = int.TryParse(request.Query["$top"], out int t) ? Math.Min(t, MaxTop) : 50;
            return ServerState.Json(new JArray(result.Skip(skip).Take(top)));
        }

        private static IResult Insert(ServerState state, HttpResponse response, Caller caller, string table, Dictionary<string, JObject> rows, JObject body)
        {
            string id = (string)body["id"];
            if (string.IsNullOrEmpty(id))
                body["id"] = id = Guid.NewGuid().ToString();
            // The real backend answers 409 to any insert whose id is already taken, whatever
            // version the body carries.
            if (rows.TryGetValue(id, out var existing))
            {
                // A client that has seen the server's version may write its item over it; otherwise the id is a conflict.
                if ((string)body["version"] == null || (string)body["version"] != (string)existing["version"] || !Visible(state, caller, table, existing))
                    return Visible(state, caller, table, existing) ? ServerState.Json(existing, 409) : ServerState.Error(409, "Conflict.");
                return Write(state, response, caller, table, existing, body, false);
            }
            return Write(state, response, caller, table, new JObject(), body, true);
        }

        /// <summary>
        /// PATCH (body given) or soft DELETE (no body), checked against If-Match; a stale version answers 412 with the server item.
        /// </summary>
        private static IResult Change(ServerState state, HttpRequest request, HttpResponse response, Caller caller, string table, Dictionary<string, JObject> rows, string id, JObject body)
        {
            if (!rows.TryGetValue(id, out var existing) || (bool)existing["deleted"] || !Visible(state, caller, table, existing))
                return ServerState.Error(404, "Not found.");
            string expected = ((string)request.Headers.IfMatch)?.Trim('"') ?? (string)body?["version"];
            if (expected != null && expected != (string)existing["version"])
                return ServerState.Json(existing, 412);
            if (body == null)
            {
                existing["deleted"] = true;
                state.Stamp(existing, false);
                response.Headers.ETag = "\"" + (string)existing["version"] + "\"";
                return ServerState.Json(existing);
            }
            body["id"] = id;
            return Write(state, response, caller, table, existing, body, false);
        }

        private static IResult Write(ServerState state, HttpResponse response, Caller caller, string table, JObject target, JObject body, bool created)
        {
            var item = (JObject)target.DeepClone();
            foreach (var property in body.Properties().Where(p => !SystemProperties.Contains(p.Name)))
                item[property.Name] = property.Value;
            if (!Visible(state, caller, table, item))
                return ServerState.Error(403, "The item belongs to another user.");
            state.Stamp(item, created);
            caller.Tables[table][(string)item["id"]] = item;
            response.Headers.ETag = "\"" + (string)item["version"] + "\"";
            return ServerState.Json(item, created ? 201 : 200);
        }

        /// <summary>
        /// The contact search: substringof clauses joined all by "and" or all by "or", case-insensitive.
        /// </summary>
        private static IResult SearchContacts(string filter, Dictionary<string, JObject> rows)
        {
            var matches = Substringof.Matches(filter ?? "");
            var joins = new HashSet<string>();
            int end = 0;
            foreach (Match match in matches)
            {
                if (match.Index > end)
                    joins.Add(filter.Substring(end, match.Index - end).Trim());
                end = match.Index + match.Length;
            }
            if (end < (filter ?? "").Trim().Length || joins.Count > 1 || joins.Any(j => j != "and" && j != "or"))
                return ServerState.Error(400, "Bad Request: the filter must be substringof clauses joined by and or by or.");
            bool any = joins.Contains("or");
            Func<JObject, Match, bool> test = (row, m) => ((string)row[m.Groups[2].Value])?.Contains(m.Groups[1].Value.Replace("''", "'"), StringComparison.OrdinalIgnoreCase) == true;
            var clauses = matches.Cast<Match>().ToList();
            return ServerState.Json(new JArray(Live(rows.Values).Where(r => clauses.Count == 0 || (any ? clauses.Any(m => test(r, m)) : clauses.All(m => test(r, m))))));
        }

        private class TokenComparer : IComparer<JToken>
        {
            public static readonly TokenComparer Instance = new TokenComparer();

            public int Compare(JToken x, JToken y)
            {
                if (x is JValue a && y is JValue b && a.Type == b.Type)
                    return a.Type == JTokenType.String ? string.CompareOrdinal((string)a, (string)b) : a.CompareTo(b);
                return string.CompareOrdinal(x?.ToString(), y?.ToString());
            }
        }
    }
}
