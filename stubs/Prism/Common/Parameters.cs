// Stand-in for Prism.Common: IParameters, the parameter collection behind navigation and dialog parameters,
// and UriParsingHelper (segments, names and query parameters of navigation URIs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Prism.Navigation;
using Prism.Services.Dialogs;

namespace Prism.Common
{
    public interface IParameters
    {
        void Add(string key, object value);

        bool ContainsKey(string key);

        int Count { get; }

        IEnumerable<string> Keys { get; }

        T GetValue<T>(string key);

        IEnumerable<T> GetValues<T>(string key);

        bool TryGetValue<T>(string key, out T value);

        object this[string key] { get; }
    }

    /// <summary>
    /// Unlike Prism's ParametersBase, this stub does not override ToString, so a parameter
    /// collection is not turned back into a query string.
    /// </summary>
    public abstract class ParametersBase : IParameters, IEnumerable<KeyValuePair<string, object>>
    {
        private readonly List<KeyValuePair<string, object>> _entries = new List<KeyValuePair<string, object>>();

        protected ParametersBase()
        {
        }

        protected ParametersBase(string query)
        {
            if (string.IsNullOrWhiteSpace(query))
                return;
            foreach (var pair in query.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                var index = pair.IndexOf('=');
                var key = Uri.UnescapeDataString(index < 0 ? pair : pair.Substring(0, index));
                var value = index < 0 ? null : Uri.UnescapeDataString(pair.Substring(index + 1));
                Add(key, value);
            }
        }

        public object this[string key] => _entries.FirstOrDefault(e => e.Key == key).Value;

        public int Count => _entries.Count;

        public IEnumerable<string> Keys => _entries.Select(e => e.Key);

        public void Add(string key, object value)
        {
            _entries.Add(new KeyValuePair<string, object>(key, value));
        }

        public bool ContainsKey(string key)
        {
            return _entries.Any(e => e.Key == key);
        }

        public T GetValue<T>(string key)
        {
            return TryGetValue<T>(key, out var value) ? value : default(T);
        }

        public IEnumerable<T> GetValues<T>(string key)
        {
            var values = new List<T>();
            foreach (var entry in _entries.Where(e => e.Key == key))
            {
                if (TryConvert(entry.Value, out T value))
                    values.Add(value);
            }
            return values;
        }

        public bool TryGetValue<T>(string key, out T value)
        {
            foreach (var entry in _entries.Where(e => e.Key == key))
            {
                if (TryConvert(entry.Value, out value))
                    return true;
            }
            value = default(T);
            return false;
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            return _entries.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private static bool TryConvert<T>(object source, out T value)
        {
            value = default(T);
            if (source == null)
                return !typeof(T).IsValueType || Nullable.GetUnderlyingType(typeof(T)) != null;
            if (source is T typed)
            {
                value = typed;
                return true;
            }

            // Values read from a URI query are strings; they convert to the asked simple type.
            var target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            try
            {
                if (target.IsEnum && source is string text)
                    value = (T)Enum.Parse(target, text, true);
                else if (source is IConvertible && typeof(IConvertible).IsAssignableFrom(target))
                    value = (T)Convert.ChangeType(source, target, System.Globalization.CultureInfo.InvariantCulture);
                else
                    return false;
                return true;
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is ArgumentException || ex is OverflowException)
            {
                return false;
            }
        }
    }

    public static class UriParsingHelper
    {
        public static Queue<string> GetUriSegments(string uri)
        {
            return new Queue<string>(uri.Split('/', StringSplitOptions.RemoveEmptyEntries));
        }

        public static bool IsAbsolute(string uri)
        {
            return uri.StartsWith("/");
        }

        public static string GetSegmentName(string segment)
        {
            return segment.Split('?')[0];
        }

        public static INavigationParameters GetSegmentParameters(string segment, INavigationParameters parameters)
        {
            var result = new NavigationParameters(GetQuery(segment));
            if (parameters != null)
            {
                foreach (var key in parameters.Keys.Distinct())
                {
                    foreach (var value in parameters.GetValues<object>(key))
                        result.Add(key, value);
                }
            }
            return result;
        }

        public static IDialogParameters GetSegmentParameters(string segment, IDialogParameters parameters)
        {
            var result = new DialogParameters(GetQuery(segment));
            if (parameters != null)
            {
                foreach (var key in parameters.Keys.Distinct())
                {
                    foreach (var value in parameters.GetValues<object>(key))
                        result.Add(key, value);
                }
            }
            return result;
        }

        private static string GetQuery(string segment)
        {
            var index = segment.IndexOf('?');
            return index < 0 ? null : segment.Substring(index + 1);
        }
    }
}
