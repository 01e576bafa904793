using Xunit;

namespace Jobs.Tests
{
    // Jobs A (start, session): the README try behind the licence check.
    public class GroupATests
    {
        [Fact]
        public void A7_MenuAndTilesOpenTheirPages()
        {
            using var phone = Phone.Start();
            phone.Type("tap Auto_Itm_HomePageItem_MyTasksMenuItem");
            Assert.Contains("(MyTaskListPage)", phone.Sees("Repair"));
        }
    }
}
