using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using PCLExt.FileStorage;

namespace ALTEVO.CALLAREL.Client.Extensions
{
    public static class StringExtensions
    {
        public static bool IsNullOrEmpty(this string value) => string.IsNullOrEmpty(value);

        public static bool IsNullOrWhiteSpace(this string value) => string.IsNullOrWhiteSpace(value);

        /// <summary>
        /// Lower-case text for searching; null gives an empty string.
        /// </summary>
        public static string ToLowerSafe(this string value) => value?.ToLower() ?? string.Empty;

        public static string ToTitleCase(this string value) => CultureInfo.CurrentCulture.TextInfo.ToTitleCase(value);

        /// <summary>
        /// Replaces each character a file name can't hold with replacement (by default removes it).
        /// </summary>
        public static string ToCleanFileName(this string value, string replacement = "")
            => value == null ? null : string.Concat(value.Select(c => Path.GetInvalidFileNameChars().Contains(c) ? replacement : c.ToString()));

        public static Task SaveToFile(this string content, string filePath) => File.WriteAllTextAsync(filePath, content);

        /// <summary>
        /// Writes the text at the end of the file the option gives (an existing file opened with
        /// OpenIfExists is appended to).
        /// </summary>
        public static async Task<IFile> SaveToFile(this string content, string fileName, IFolder folder, CreationCollisionOption option = CreationCollisionOption.ReplaceExisting)
        {
            var file = await folder.CreateFileAsync(fileName, option);
            using (var stream = await file.OpenAsync(PCLExt.FileStorage.FileAccess.ReadAndWrite))
            using (var writer = new StreamWriter(stream))
            {
                stream.Seek(0, SeekOrigin.End);
                await writer.WriteAsync(content);
            }
            return file;
        }

        /// <summary>
        /// Parses in the current culture, then in the invariant one.
        /// </summary>
        public static bool TryParseDecimal(this string value, out decimal result)
            => decimal.TryParse(value, NumberStyles.Number, CultureInfo.CurrentCulture, out result)
               || decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out result);

        /// <summary>
        /// A duration typed as hours:minutes ("1:30") or as ToHoursAndMinutesString writes it ("1 h 30 m");
        /// anything else gives null.
        /// </summary>
        public static TimeSpan? ToDurationTimeSpan(this string value)
        {
            var written = value == null ? null : Regex.Match(value, @"^(\d+)[ ]*h[ ]*(\d+)[ ]*m$");
            var parts = written?.Success == true ? new[] { written.Groups[1].Value, written.Groups[2].Value } : value?.Split(':');
            if (parts == null || parts.Length != 2 || !int.TryParse(parts[0], out int hours) || !int.TryParse(parts[1], out int minutes) || minutes < 0 || minutes > 59 || hours < 0)
                return null;
            return new TimeSpan(hours, minutes, 0);
        }

        /// <summary>
        /// The path relative to rootPath; null when the path is not under it.
        /// </summary>
        public static string GetRelativePath(this string fullPath, string rootPath)
        {
            if (fullPath.IsNullOrEmpty() || rootPath.IsNullOrEmpty() || !Path.GetFullPath(fullPath).StartsWith(Path.GetFullPath(rootPath), StringComparison.Ordinal))
                return null;
            return Path.GetRelativePath(rootPath, fullPath);
        }
    }
}
