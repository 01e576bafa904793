/*
 * Checks the validation rules one at a time and combined in a ValidatableObject: duration text,
 * range bounds by kind, null handling, file names and the collection of failure messages.
 */
using ALTEVO.CALLAREL.Client.Validations;
using Xunit;

namespace Client.Tests
{
    public class ValidationTests
    {
        /// <summary>
        /// Hours with minutes need the space and both unit letters; 1h30 lacks the m and is
        /// refused.
        /// </summary>
        [Theory]
        [InlineData("90", true)]
        [InlineData("2h", true)]
        [InlineData("1h 30m", true)]
        [InlineData("1h30", false)]
        [InlineData(null, false)]
        public void ADurationIsMinutesHoursOrHoursWithMinutes(string value, bool valid) => Assert.Equal(valid, new IsDurationRule().Check(value));

        /// <summary>
        /// Bounds are 1 and 10: Open excludes both, Closed includes both, OpenClosed includes only
        /// 10, ClosedOpen only 1.
        /// </summary>
        [Theory]
        [InlineData(Range.Open, 1, false)]
        [InlineData(Range.Closed, 10, true)]
        [InlineData(Range.OpenClosed, 10, true)]
        [InlineData(Range.ClosedOpen, 1, true)]
        [InlineData(Range.ClosedOpen, 10, false)]
        public void ARangeIncludesItsBoundsAsItsKindSays(Range range, int value, bool valid) => Assert.Equal(valid, new IsInRangeRule<int>(1, 10, range).Check(value));

        [Fact]
        public void AMissingValueFailsOnlyTheRequiredRule()
        {
            // A null value passes the range and length rules; only IsNotNullOrEmptyRule refuses
            // it, and that rule refuses whitespace as well.
            Assert.True(new IsInRangeRule<int?>(1, 10).Check(null));
            Assert.True(new IsShorterThanRule(3).Check(null));
            Assert.False(new IsNotNullOrEmptyRule<string>().Check(null));
            Assert.False(new IsNotNullOrEmptyRule<string>().Check("  "));
        }

        [Theory]
        [InlineData("report.pdf", true)]
        [InlineData("a:b", false)]
        [InlineData(null, false)]
        public void AFileNameHasNoBlockedCharacters(string value, bool valid) => Assert.Equal(valid, new IsValidFileNameRule().Check(value));

        [Fact]
        public void AValidatableObjectCollectsTheMessagesOfFailingRules()
        {
            // a:b is three characters, so it fails IsShorterThanRule(3) as well as the file name
            // rule; being non-empty it passes the required rule.
            var field = new ValidatableObject<string> { Value = "a:b" };
            field.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "required" });
            field.Validations.Add(new IsValidFileNameRule { ValidationMessage = "file name" });
            field.Validations.Add(new IsShorterThanRule(3) { ValidationMessage = "too long" });
            Assert.False(field.Validate());
            // Errors lists the failing messages in the order the rules were added.
            Assert.Equal(new[] { "file name", "too long" }, field.Errors);
            field.Value = "ab";
            // Validate recomputes Errors each time, so the earlier messages are gone once ab
            // passes every rule.
            Assert.True(field.Validate());
            Assert.Empty(field.Errors);
        }
    }
}
