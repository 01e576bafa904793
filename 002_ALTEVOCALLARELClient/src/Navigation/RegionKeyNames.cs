/*
 * Holds region names that equal their own field names, such as "MyTaskTabbedPageRegion".
 */
namespace ALTEVO.CALLAREL.Client.Navigation
{
    public static class RegionKeyNames
    {
        public static string MyTaskTabbedPageRegion = nameof(MyTaskTabbedPageRegion);
        public static string AssistantTaskTabbedPageRegion = nameof(AssistantTaskTabbedPageRegion);
    }
}
