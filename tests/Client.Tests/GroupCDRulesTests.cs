using System;
using ALTEVO.CALLAREL.Client.Converters;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Validations;
using Xunit;

namespace Client.Tests
{
    // Groups C and D: the rules the working-time jobs rest on.
    public class GroupCDRulesTests
    {
        [Theory]
        [InlineData(0, 0)]
        [InlineData(2, 5)]
        [InlineData(26, 59)]
        public void ADurationAsTheWorkingTimePagesWriteItIsValidAndReadsBackTheSame(int hours, int minutes)
        {
            var written = new TimeSpan(hours, minutes, 0).ToHoursAndMinutesString();
            Assert.True(new IsDurationRule().Check(written));
            Assert.Equal(new TimeSpan(hours, minutes, 0), written.ToDurationTimeSpan());
        }

        [Theory]
        [InlineData("1:30", 90)]
        [InlineData("1h 30m", 90)]
        [InlineData("1:75", null)]
        [InlineData("1 h", null)]
        [InlineData(null, null)]
        public void ATypedDurationReadsAsHoursAndMinutes(string typed, int? minutes)
            => Assert.Equal(minutes.HasValue ? TimeSpan.FromMinutes(minutes.Value) : (TimeSpan?)null, typed.ToDurationTimeSpan());

        [Theory]
        [InlineData(WorkingTimeStatus.Scheduled, "\uE8B5")]
        [InlineData(WorkingTimeStatus.Started, "\uE8B5")]
        [InlineData(WorkingTimeStatus.Finished, "\uE86C")]
        public void AWorkingTimeShowsATickOnlyWhenFinished(WorkingTimeStatus status, string glyph)
            => Assert.Equal(glyph, new WorkingTimeStatusToIconFontConverter().Convert(status, typeof(string), null, null));
    }
}
