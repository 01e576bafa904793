using Syncfusion.DataSource;
using Syncfusion.DataSource.Extensions;

namespace ALTEVO.CALLAREL.Client.Helpers
{
    /// <summary>
    /// Walks DisplayItems in order and returns the last group header seen up to itemData; null if
    /// none comes before it.
    /// </summary>
    public static class SfListViewHelper
    {
        public static GroupResult GetGroupResult(object itemData, DataSource dataSource)
        {
            GroupResult groupResult = null;

            foreach (var element in dataSource.DisplayItems)
            {
                if (element is GroupResult)
                {
                    groupResult = element as GroupResult;
                }

                if (element == itemData)
                {
                    break;
                }
            }

            return groupResult;
        }
    }
}
