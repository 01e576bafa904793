using System;
using System.Collections.Specialized;
using ALTEVO.CALLAREL.Client.Extensions;
using Xunit;

namespace Client.Tests
{
    public class ListAndTimeRulesTests
    {
        [Fact]
        public void WorkingTimesArePlacedOnTheStartDateSoAnEarlierEndComparesLower()
        {
            var day = new DateTime(2026, 3, 29);
            TimeSpan? start = new TimeSpan(22, 0, 0);
            TimeSpan? end = new TimeSpan(1, 30, 0);
            Assert.True(start.ToCurrentDateTimeOffset(day) > end.ToCurrentDateTimeOffset(day));
            Assert.Equal(day.AddHours(22), start.ToCurrentDateTimeOffset(day).Value.DateTime);
            Assert.Null(((TimeSpan?)null).ToCurrentDateTimeOffset(day));
        }

        [Fact]
        public void DeletedItemsLeaveTheListWithOneReset()
        {
            var items = new ObservableCollectionExt<string>(new[] { "a", "b", "c" });
            var actions = 0;
            items.CollectionChanged += (s, e) => { actions++; Assert.Equal(NotifyCollectionChangedAction.Reset, e.Action); };
            items.RemoveRange(x => x != "b");
            Assert.Equal(new[] { "b" }, items);
            Assert.Equal(1, actions);
        }
    }
}
