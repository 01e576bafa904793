/*
 * Checks the JSON converters used by the data model through Newtonsoft.Json. Enum properties are
 * read and written by name, and an empty or null enum becomes the lowest member. Nullable booleans
 * read null as false and write null as the JSON literal null.
 */
using Newtonsoft.Json;
using WELDAVIK.DataModel.Confirmation.Confirmation.Indm;
using WELDAVIK.DataModel.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Enums.Confirmation;
using Xunit;

namespace DataModel.Tests
{
    public class ConverterTests
    {
        [Theory]
        [InlineData("{\"IndmStatus\":\"\"}")]
        [InlineData("{\"IndmStatus\":null}")]
        public void EnumFieldGivenEmptyOrNullTakesLowestMember(string json)
        {
            var order = JsonConvert.DeserializeObject<IsdmConfirmationServiceOrder>(json);

            // Created is the expected value for both the empty string and null.
            Assert.Equal(IndmConfirmationStatus.Created, order.IndmStatus);
        }

        [Fact]
        public void EnumFieldIsReadAndWrittenByName()
        {
            var order = JsonConvert.DeserializeObject<IsdmConfirmationServiceOrder>("{\"IndmStatus\":\"Finished\"}");

            Assert.Equal(IndmConfirmationStatus.Finished, order.IndmStatus);
            Assert.Contains("\"IndmStatus\":\"Finished\"", JsonConvert.SerializeObject(order));
        }

        [Fact]
        public void EnumConverterThrowsForNullableTargetGivenEmpty()
        {
            var reader = new JsonTextReader(new System.IO.StringReader("\"\""));
            // Read moves the reader onto the string token, so ReadJson starts on the empty value.
            reader.Read();

            // For the nullable enum type an empty string makes ReadJson throw ArgumentException.
            Assert.Throws<System.ArgumentException>(() => new NullableStringToEnumConverter().ReadJson(reader, typeof(IndmConfirmationStatus?), null, new JsonSerializer()));
        }

        [Fact]
        public void BooleanFieldGivenNullReadsFalse()
        {
            var attachment = JsonConvert.DeserializeObject<IndmAttachment>("{\"IndmIsDeleted\":null}");

            // A JSON null on a bool property reads as false.
            Assert.False(attachment.IndmIsDeleted);
        }

        [Fact]
        public void BooleanConverterWritesNullAsNull()
        {
            var text = new System.IO.StringWriter();

            // With a null value the converter writes the JSON literal null, not false.
            new NullableBooleanConverter().WriteJson(new JsonTextWriter(text), null, new JsonSerializer());

            Assert.Equal("null", text.ToString());
        }
    }
}
