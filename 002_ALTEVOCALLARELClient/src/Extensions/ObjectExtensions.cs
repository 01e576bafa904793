using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;

namespace ALTEVO.CALLAREL.Client.Extensions
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// Copies each readable public property to the target's writable property of the same name
        /// and a compatible type. includeProperties (when set) limits the copy to those names;
        /// excludeProperties are skipped.
        /// </summary>
        public static void CopyPropertiesTo(this object source, object target, string[] includeProperties = null, params string[] excludeProperties)
        {
            foreach (var sourceProperty in source.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanRead && p.GetIndexParameters().Length == 0))
            {
                if ((includeProperties != null && !includeProperties.Contains(sourceProperty.Name)) || (excludeProperties != null && excludeProperties.Contains(sourceProperty.Name)))
                    continue;

                var targetProperty = target.GetType().GetProperty(sourceProperty.Name, BindingFlags.Public | BindingFlags.Instance);
                if (targetProperty == null || !targetProperty.CanWrite || targetProperty.GetIndexParameters().Length != 0 || !targetProperty.PropertyType.IsAssignableFrom(sourceProperty.PropertyType))
                    continue;

                targetProperty.SetValue(target, sourceProperty.GetValue(source));
            }
        }

        /// <summary>
        /// A copy made through JSON, so only serialized members are copied.
        /// </summary>
        public static T DeepCopy<T>(this T source)
            => JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(source, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto }), new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto });

        public static bool IsNotNull(this object value) => value != null;

        /// <summary>
        /// The Description attribute of an enum value, else the value's text.
        /// </summary>
        public static string GetDescription(this object value)
        {
            if (value == null)
                return null;
            var field = value.GetType().IsEnum ? value.GetType().GetField(value.ToString()) : null;
            return field?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? value.ToString();
        }
    }
}
