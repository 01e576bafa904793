// Stand-in for the Azure Mobile client (Microsoft.Azure.Mobile.Client, not served here): the client that speaks the
// Mobile Apps protocol (ZUMO-API-VERSION 2.0.0) to the backend through the given handler chain, with X-ZUMO-AUTH
// once a user is logged in; login at /.auth/login/{provider}, custom APIs under /api, the JSON settings that map the
// system properties, and the exceptions for failed requests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.WindowsAzure.MobileServices.Sync;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Microsoft.WindowsAzure.MobileServices
{
    /// <summary>
    /// Only one provider is defined in this stub, while the real enum also lists providers such as
    /// Google and Facebook.
    /// </summary>
    public enum MobileServiceAuthenticationProvider
    {
        WindowsAzureActiveDirectory
    }

    public class MobileServiceUser
    {
        public MobileServiceUser(string userId)
        {
            UserId = userId;
        }

        public string UserId { get; set; }

        public string MobileServiceAuthenticationToken { get; set; }
    }

    /// <summary>An identity as /.auth/me lists it.</summary>
    public class AppServiceIdentity
    {
    }

    public static class MobileServiceSystemColumns
    {
        public const string Id = "id";
        public const string Version = "version";
        public const string CreatedAt = "createdAt";
        public const string UpdatedAt = "updatedAt";
        public const string Deleted = "deleted";
    }

    public class MobileServiceContractResolver : DefaultContractResolver
    {
        /// <summary>
        /// This stub always uses the type's name, while the real resolver also takes a table name
        /// given by attributes on the type.
        /// </summary>
        public virtual string ResolveTableName(Type type) => type.Name;

        /// <summary>Names the id member "id" and the members marked with a system-property attribute (on the member or on
        /// the interface member it implements) by their system column.</summary>
        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            var property = base.CreateProperty(member, memberSerialization);
            if (string.Equals(member.Name, "Id", StringComparison.OrdinalIgnoreCase))
            {
                property.PropertyName = MobileServiceSystemColumns.Id;
                return property;
            }
            var members = new[] { member }.Concat(member.DeclaringType.GetInterfaces().Select(i => (MemberInfo)i.GetProperty(member.Name))).Where(m => m != null);
            foreach (var candidate in members)
            {
                if (candidate.IsDefined(typeof(VersionAttribute), true))
                {
                    property.PropertyName = MobileServiceSystemColumns.Version;
                }
                else if (candidate.IsDefined(typeof(CreatedAtAttribute), true))
                {
                    property.PropertyName = MobileServiceSystemColumns.CreatedAt;
                }
                else if (candidate.IsDefined(typeof(UpdatedAtAttribute), true))
                {
                    property.PropertyName = MobileServiceSystemColumns.UpdatedAt;
                }
                else if (candidate.IsDefined(typeof(DeletedAttribute), true))
                {
                    property.PropertyName = MobileServiceSystemColumns.Deleted;
                }
                else
                {
                    continue;
                }
                break;
            }
            return property;
        }
    }

    public class MobileServiceJsonSerializerSettings : JsonSerializerSettings
    {
        internal static readonly MobileServiceContractResolver SharedResolver = new MobileServiceContractResolver();

        public MobileServiceJsonSerializerSettings()
        {
            base.ContractResolver = SharedResolver;
        }

        public new MobileServiceContractResolver ContractResolver
        {
            get => (MobileServiceContractResolver)base.ContractResolver;
            set => base.ContractResolver = value;
        }
    }

    public class MobileServiceInvalidOperationException : InvalidOperationException
    {
        public MobileServiceInvalidOperationException(string message, HttpRequestMessage request, HttpResponseMessage response, JObject value)
            : base(message)
        {
            Request = request;
            Response = response;
            Value = value;
        }

        public HttpRequestMessage Request { get; private set; }

        public HttpResponseMessage Response { get; private set; }

        /// <summary>The JSON object the server answered with, e.g. the server's item on a conflict.</summary>
        public JObject Value { get; private set; }
    }

    public class MobileServiceConflictException : MobileServiceInvalidOperationException
    {
        public MobileServiceConflictException(string message, HttpRequestMessage request, HttpResponseMessage response, JObject value)
            : base(message, request, response, value)
        {
        }
    }

    public class MobileServicePreconditionFailedException : MobileServiceInvalidOperationException
    {
        public MobileServicePreconditionFailedException(string message, HttpRequestMessage request, HttpResponseMessage response, JObject value)
            : base(message, request, response, value)
        {
        }
    }

    public interface IMobileServiceClient
    {
        MobileServiceUser CurrentUser { get; set; }
        string LoginUriPrefix { get; set; }
        Uri AlternateLoginHost { get; set; }
        MobileServiceJsonSerializerSettings SerializerSettings { get; }
        IMobileServiceSyncContext SyncContext { get; }
        IMobileServiceTable<T> GetTable<T>();
        IMobileServiceSyncTable<T> GetSyncTable<T>();
        Task<MobileServiceUser> LoginAsync(MobileServiceAuthenticationProvider provider, JObject token);
        Task<MobileServiceUser> LoginAsync(string provider, JObject token);
        Task LogoutAsync();
        Task<T> InvokeApiAsync<T>(string apiName, CancellationToken cancellationToken);
        Task<T> InvokeApiAsync<T>(string apiName, HttpMethod method, IDictionary<string, string> parameters, CancellationToken cancellationToken = default);
        Task<JToken> InvokeApiAsync(string apiName, JToken body, HttpMethod method, IDictionary<string, string> parameters, CancellationToken cancellationToken = default);
        Task<HttpResponseMessage> InvokeApiAsync(string apiName, HttpContent content, HttpMethod method, IDictionary<string, string> requestHeaders, IDictionary<string, string> parameters, CancellationToken cancellationToken);
    }

    public class MobileServiceClient : IMobileServiceClient
    {
        private static readonly HttpClient _loginHttpClient = new HttpClient();
        private static readonly string[] _systemProperties =
        {
            MobileServiceSystemColumns.Version, MobileServiceSystemColumns.CreatedAt, MobileServiceSystemColumns.UpdatedAt, MobileServiceSystemColumns.Deleted
        };

        private readonly Uri _applicationUri;
        private readonly HttpClient _httpClient;
        /// <summary>
        /// This stub makes a new id for each client instance, while the real client keeps one
        /// installation id across runs of the app.
        /// </summary>
        private readonly string _installationId = Guid.NewGuid().ToString();
        private readonly MobileServiceSyncContext _syncContext;

        /// <summary>Requests go through the handlers in the given order; a delegating handler without an inner handler
        /// gets the next one, the last one the network.</summary>
        public MobileServiceClient(string mobileAppUri, params HttpMessageHandler[] handlers)
        {
            _applicationUri = new Uri(mobileAppUri.EndsWith("/") ? mobileAppUri : mobileAppUri + "/");
            for (int i = 0; i < handlers.Length; i++)
            {
                if (handlers[i] is DelegatingHandler delegating && delegating.InnerHandler == null)
                {
                    delegating.InnerHandler = i + 1 < handlers.Length ? handlers[i + 1] : new HttpClientHandler();
                }
            }
            _httpClient = new HttpClient(handlers.Length > 0 ? handlers[0] : new HttpClientHandler());
            _syncContext = new MobileServiceSyncContext(this);
            Serializer = JsonSerializer.Create(SerializerSettings);
        }

        public MobileServiceUser CurrentUser { get; set; }

        public string LoginUriPrefix { get; set; }

        public Uri AlternateLoginHost { get; set; }

        public MobileServiceJsonSerializerSettings SerializerSettings { get; } = new MobileServiceJsonSerializerSettings();

        public IMobileServiceSyncContext SyncContext => _syncContext;

        internal MobileServiceSyncContext Context => _syncContext;

        internal JsonSerializer Serializer { get; }

        public IMobileServiceTable<T> GetTable<T>() => new MobileServiceTable<T>(this);

        public IMobileServiceSyncTable<T> GetSyncTable<T>() => new MobileServiceSyncTable<T>(this);

        public Task<MobileServiceUser> LoginAsync(MobileServiceAuthenticationProvider provider, JObject token) => LoginAsync("aad", token);

        /// <summary>Posts the provider's token to the login endpoint and takes the user and session token it returns.</summary>
        public async Task<MobileServiceUser> LoginAsync(string provider, JObject token)
        {
            var host = AlternateLoginHost ?? _applicationUri;
            var prefix = string.IsNullOrEmpty(LoginUriPrefix) ? ".auth/login" : LoginUriPrefix.Trim('/');
            var uri = new Uri(new Uri(host.AbsoluteUri.EndsWith("/") ? host.AbsoluteUri : host.AbsoluteUri + "/"), prefix + "/" + provider);
            var response = await SendAsync(_loginHttpClient, HttpMethod.Post, uri, _JsonContent(token), null, true, CancellationToken.None);
            var result = (JObject)ParseJson(await response.Content.ReadAsStringAsync());
            CurrentUser = new MobileServiceUser((string)result["user"]?["userId"])
            {
                MobileServiceAuthenticationToken = (string)result["authenticationToken"]
            };
            return CurrentUser;
        }

        public Task LogoutAsync()
        {
            CurrentUser = null;
            return Task.CompletedTask;
        }

        public Task<T> InvokeApiAsync<T>(string apiName, CancellationToken cancellationToken)
            => InvokeApiAsync<T>(apiName, HttpMethod.Post, null, cancellationToken);

        public async Task<T> InvokeApiAsync<T>(string apiName, HttpMethod method, IDictionary<string, string> parameters, CancellationToken cancellationToken = default)
        {
            var result = await InvokeApiAsync(apiName, (JToken)null, method, parameters, cancellationToken);
            return result == null ? default : result.ToObject<T>(Serializer);
        }

        public async Task<JToken> InvokeApiAsync(string apiName, JToken body, HttpMethod method, IDictionary<string, string> parameters, CancellationToken cancellationToken = default)
        {
            var response = await SendAsync(_httpClient, method, _ApiUri(apiName, parameters), body == null ? null : _JsonContent(body), null, true, cancellationToken);
            return ParseJson(await response.Content.ReadAsStringAsync());
        }

        public Task<HttpResponseMessage> InvokeApiAsync(string apiName, HttpContent content, HttpMethod method, IDictionary<string, string> requestHeaders, IDictionary<string, string> parameters, CancellationToken cancellationToken)
            => SendAsync(_httpClient, method, _ApiUri(apiName, parameters), content, requestHeaders, false, cancellationToken);

        /// <summary>Sends a table request: POST to insert, PATCH to update and DELETE with the item's version in If-Match,
        /// GET to read (query is the path after the table name). The body leaves out the system properties.</summary>
        internal async Task<JToken> SendTableRequestAsync(HttpMethod method, string tableName, string query, JObject item, CancellationToken cancellationToken)
        {
            var uri = new Uri(_applicationUri, "tables/" + Uri.EscapeDataString(tableName) + query);
            HttpContent content = null;
            IDictionary<string, string> headers = null;
            if (item != null)
            {
                var version = (string)item[MobileServiceSystemColumns.Version];
                if (version != null && method != HttpMethod.Post)
                {
                    headers = new Dictionary<string, string> { ["If-Match"] = "\"" + version + "\"" };
                }
                if (method != HttpMethod.Delete)
                {
                    var body = (JObject)item.DeepClone();
                    foreach (var name in _systemProperties)
                    {
                        body.Remove(name);
                    }
                    content = _JsonContent(body);
                }
            }
            var response = await SendAsync(_httpClient, method, uri, content, headers, true, cancellationToken);
            var result = ParseJson(await response.Content.ReadAsStringAsync());
            if (result is JObject resultItem && response.Headers.ETag != null)
            {
                resultItem[MobileServiceSystemColumns.Version] = response.Headers.ETag.Tag.Trim('"');
            }
            return result;
        }

        internal async Task<HttpResponseMessage> SendAsync(HttpClient client, HttpMethod method, Uri uri, HttpContent content, IDictionary<string, string> headers, bool ensureSuccess, CancellationToken cancellationToken)
        {
            var request = new HttpRequestMessage(method, uri) { Content = content };
            request.Headers.Add("ZUMO-API-VERSION", "2.0.0");
            request.Headers.Add("X-ZUMO-INSTALLATION-ID", _installationId);
            request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            if (CurrentUser?.MobileServiceAuthenticationToken != null)
            {
                request.Headers.Add("X-ZUMO-AUTH", CurrentUser.MobileServiceAuthenticationToken);
            }
            foreach (var header in headers ?? new Dictionary<string, string>())
            {
                request.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }
            var response = await client.SendAsync(request, cancellationToken);
            if (ensureSuccess && !response.IsSuccessStatusCode)
            {
                var text = response.Content == null ? null : await response.Content.ReadAsStringAsync();
                JToken value = null;
                try
                {
                    value = ParseJson(text);
                }
                catch (JsonException)
                {
                }
                var message = $"{(string)(value as JObject)?["message"] ?? (string)(value as JObject)?["error"] ?? "The request could not be completed."} ({response.ReasonPhrase})";
                switch (response.StatusCode)
                {
                    case HttpStatusCode.Conflict:
                        throw new MobileServiceConflictException(message, request, response, value as JObject);
                    case HttpStatusCode.PreconditionFailed:
                        throw new MobileServicePreconditionFailedException(message, request, response, value as JObject);
                    default:
                        throw new MobileServiceInvalidOperationException(message, request, response, value as JObject);
                }
            }
            return response;
        }

        /// <summary>Parses a response body, keeping date strings as strings; an empty body gives null.</summary>
        internal static JToken ParseJson(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return null;
            }
            using (var reader = new JsonTextReader(new StringReader(text)) { DateParseHandling = DateParseHandling.None })
            {
                return JToken.Load(reader);
            }
        }

        /// <summary>Copies the system properties (id, version, dates, deleted) the given JSON carries onto the instance.</summary>
        internal void CopySystemProperties<T>(JObject source, T instance)
        {
            var contract = (JsonObjectContract)SerializerSettings.ContractResolver.ResolveContract(instance.GetType());
            foreach (var property in contract.Properties.Where(p => p.Writable && !p.Ignored))
            {
                if ((property.PropertyName == MobileServiceSystemColumns.Id || _systemProperties.Contains(property.PropertyName))
                    && source.TryGetValue(property.PropertyName, out var value))
                {
                    property.ValueProvider.SetValue(instance, value.ToObject(property.PropertyType, Serializer));
                }
            }
        }

        /// <summary>Reads a stored row into an instance; a NULL column of a non-nullable member (e.g. one added to an existing
        /// table) leaves the member's default.</summary>
        internal T Deserialize<T>(JObject item)
        {
            var contract = (JsonObjectContract)SerializerSettings.ContractResolver.ResolveContract(typeof(T));
            foreach (var property in item.Properties().Where(p => p.Value.Type == JTokenType.Null).ToList())
            {
                var type = contract.Properties.GetClosestMatchProperty(property.Name)?.PropertyType;
                if (type != null && type.IsValueType && Nullable.GetUnderlyingType(type) == null)
                {
                    property.Remove();
                }
            }
            return item.ToObject<T>(Serializer);
        }

        private Uri _ApiUri(string apiName, IDictionary<string, string> parameters)
        {
            var path = apiName.StartsWith("/") ? apiName.Substring(1) : "api/" + apiName;
            if (parameters != null && parameters.Count > 0)
            {
                path += "?" + string.Join("&", parameters.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value ?? string.Empty)));
            }
            return new Uri(_applicationUri, path);
        }

        private static HttpContent _JsonContent(JToken body)
            => new StringContent(body.ToString(Formatting.None), Encoding.UTF8, "application/json");
    }
}
