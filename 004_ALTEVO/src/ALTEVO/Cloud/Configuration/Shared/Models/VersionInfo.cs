/*
 * Carries a version string, a timestamp and a service identifier together as one settable data
 * object.
 */
using System;

namespace ALTEVO.Cloud.Configuration.Shared.Models
{
    public class VersionInfo
    {
        public string Version
        {
            get;
            set;
        }

        public DateTime Timestamp
        {
            get;
            set;
        }

        public string ServiceId
        {
            get;
            set;
        }
    }
}
