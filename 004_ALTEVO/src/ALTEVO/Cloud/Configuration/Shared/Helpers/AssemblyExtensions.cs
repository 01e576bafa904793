/*
 * Reads an assembly's link timestamp from its PE file header and converts it into a chosen time
 * zone, or the local zone if none is given.
 */
using System;
using System.IO;
using System.Reflection;

namespace ALTEVO.Cloud.Configuration.Shared.Helpers
{
    public static class AssemblyExtensions
    {
        public static DateTime GetBuildDateTime(this Assembly assembly, TimeZoneInfo target = null)
        {
            var filePath = assembly.Location;
            // An assembly without a file on disk, for example one with an empty Location, yields
            // default(DateTime).
            if (!File.Exists(filePath))
            {
                return default(DateTime);
            }

            var buffer = new byte[2048];

            using (var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                stream.Read(buffer, 0, 2048);
            }

            // Offset 60 holds the position of the PE signature. The COFF timestamp sits 8 bytes
            // after it, past the 4-byte signature and two 2-byte fields.
            var offset = BitConverter.ToInt32(buffer, 60);
            var timeStamp = BitConverter.ToInt32(buffer, offset + 8);
            var utcTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

            var dateTime = utcTime.AddSeconds(timeStamp);

            var zone = target ?? TimeZoneInfo.Local;
            return TimeZoneInfo.ConvertTimeFromUtc(dateTime, zone);
        }
    }
}
