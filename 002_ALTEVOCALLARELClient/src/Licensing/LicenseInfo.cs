using WELDAVIK.Licensing.Shared;

using System;
using System.Collections.Generic;

namespace ALTEVO.CALLAREL.Client.Licensing
{
    /// <summary>
    /// Represents a result of device license
    /// </summary>
    public class LicenseInfo
    {
        /// <summary>
        /// Returns a status of device license
        /// </summary>
        public LicenseStatus LicenceStatus { get; set; }
        /// <summary>
        /// Return true when device is licensed
        /// </summary>
        public bool IsLicensed { get; set; }
        /// <summary>
        /// A List of allowed features
        /// </summary>
        public List<string> AllowedFeatures { get; set; }
        /// <summary>
        /// CALLAREL app.settings creation DateTime
        /// </summary>
        public DateTime AppSettingsCreatedAt { get; set; }
    }
}
