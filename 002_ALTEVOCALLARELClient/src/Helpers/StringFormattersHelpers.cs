/*
 * Shared format strings: standard DateTime specifiers, plus the same numeric patterns both as
 * composite strings for string.Format and bare for ToString. With the invariant culture,
 * GeneralNumber shows 1234.567 as 1,234.57 and 1234.5 as 1,234.5. Currency always shows two
 * decimals (1,234.50), and the last pattern shows up to three; separators follow the culture.
 */
namespace ALTEVO.CALLAREL.Client.Helpers
{
    public static class DateTimeStringFormats
    {
        public static string ShortDate = "d";

        public static string LongDate = "D";

        public static string DayOfWeek = "ddd";

        public static string ShortTime = "t";

        public static string GeneralDateShortTime = "g";

        public static string GeneralDateTime = "G";
    }

    public static class NumericFormatsStringFormat
    {
        public static string GeneralInteger = "{0:#,##0}";

        public static string GeneralNumber = "{0:#,##0.##}";

        public static string Currency = "{0:#,##0.00}";

        public static string DecimalGroupSeparatorThreePlaceholders = "{0:#,##0.###}";
    }

    public static class NumericFormatsToString
    {
        public static string GeneralInteger = "#,##0";

        public static string GeneralNumber = "#,##0.##";

        public static string Currency = "#,##0.00";

        public static string DecimalGroupSeparatorThreePlaceholders = "#,##0.###";
    }
}
