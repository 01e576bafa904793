/*
 * StringEnumConverter variant that maps a null or empty JSON string to the first member
 * Enum.GetValues returns, for example NotSet for GedmDataOperationKind, and passes any other input
 * to the base parser.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Linq;

namespace WELDAVIK.DataModel.Domain.Converters
{
    public class NullableStringToEnumConverter : StringEnumConverter
    {
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (string.IsNullOrEmpty(reader.Value?.ToString()))
            {
                return Enum.GetValues(objectType).Cast<object>().FirstOrDefault();
            }

            return base.ReadJson(reader, objectType, existingValue, serializer);
        }
    }
}
