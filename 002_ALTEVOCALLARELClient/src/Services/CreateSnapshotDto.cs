/*
 * Defines the body posted to the snapshot API, pairing uploaded data with device details.
 */
using System;

namespace ALTEVO.CALLAREL.Client.Services
{
    public class CreateSnapshotDto
    {
        public DateTime Timestamp { get; set; }
        public string DeviceInfo { get; set; }
        public string MobileClientDataFilePath { get; set; }
    }
}
