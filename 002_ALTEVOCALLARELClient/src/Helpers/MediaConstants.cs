/*
 * Defines placeholder tokens as string constants, each a name wrapped in angle brackets, kept in
 * one place so every user reads the same literal text.
 */
namespace ALTEVO.CALLAREL.Client.Helpers
{
    /// <summary>
    /// These are const, so each value is copied into any assembly that uses it at compile time, and
    /// changing one needs those callers rebuilt.
    /// </summary>
    public static class MediaConstants
    {
        public const string PlaceholderAttType = "<AttType>";
        public const string PlaceholderEntity = "<Entity>";
        public const string PlaceholderName = "<Name>";
        public const string PlaceholderTaskName = "<TaskName>";
        public const string PlaceholderReference = "<Reference>";
        public const string PlaceholderDate = "<Date>";
        public const string PlaceholderTime = "<Time>";
        public const string PlaceholderUserName = "<UserName>";
        public const string PlaceholderCheckListItemSortSequence = "<SortSequence>";
        public const string PlaceholderCheckListItemGroupDescription = "<GroupDescription>";
        public const string PlaceholderCounter = "<Counter>";
    }
}
