/*
 * Holds the separator GetTags uses to split tag strings.
 */
namespace WELDAVIK.Licensing.Shared.SyncData
{
    public class AppSettingsGroupExt
    {
        public AppSettingsGroupExt() {}

        public static readonly char TagsSplitter = '|';
    }
}
