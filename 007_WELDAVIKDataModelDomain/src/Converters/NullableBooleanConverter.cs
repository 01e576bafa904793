/*
 * Newtonsoft.Json converter for bool and bool? that swaps a configurable Default in for a JSON
 * null. Otherwise it returns the reader's raw value unchanged, and it writes either null or the
 * value as is.
 */
using Newtonsoft.Json;
using System;

namespace WELDAVIK.DataModel.Domain.Converters
{
    public class NullableBooleanConverter : JsonConverter
    {
        public bool Default { get; set; }

        public NullableBooleanConverter()
        {
        }

        public NullableBooleanConverter(bool defaultValue)
        {
            Default = defaultValue;
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A null token yields Default, which is false with the parameterless constructor, so
            // the property never receives null.
            if (reader.Value == null)
            {
                return Default;
            }

            return reader.Value;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value == null)
            {
                writer.WriteNull();

                return;
            }

            writer.WriteValue(value);
        }

        public override bool CanConvert(Type objectType)
        {
            // Unwraps Nullable<T> so that both bool and bool? are accepted; for example,
            // Nullable<bool> reduces to bool.
            Type type = objectType.IsGenericType && objectType.GetGenericTypeDefinition() == typeof(Nullable<>)
                ? Nullable.GetUnderlyingType(objectType)
                : objectType;

            return type == typeof(bool);
        }
    }
}
