using System;
using System.Collections.Generic;
using WELDAVIK.Licensing.Shared.SyncData;

namespace ALTEVO.CALLAREL.Client.Interfaces.AppSettings
{
    /// <summary>
    /// A remote app setting as cached on the device; Name and Description are its localized texts.
    /// </summary>
    public class AppSettingDTO
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string AppSettingsGroupId { get; set; }
        public int Order { get; set; }
        public string Value { get; set; }
        public string DefaultValue { get; set; }
        public bool IsEditByUser { get; set; }
        public AppSettingsConfigTypes AppSettingsConfigType { get; set; }
        public List<AppSettingsSelectValueSyncDTO> SelectValues { get; set; }
        public string ValidationExpression { get; set; }
    }

    /// <summary>
    /// A group of remote app settings as cached on the device.
    /// </summary>
    public class AppSettingsGroupDTO
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string ParentId { get; set; }
        public int Order { get; set; }
        public List<string> Features { get; set; }
        public List<string> Tags { get; set; }
        public List<AppSettingDTO> AppSettings { get; set; }
    }

    /// <summary>
    /// Creation times of the remote app settings last seen and last stored on the device.
    /// </summary>
    public class AppSettingsInfo
    {
        public DateTime LastRemoteTimeStamp { get; set; }
        public DateTime LastLocalTimeStamp { get; set; }
    }
}
