/*
 * Bundles setting items and groups for one sync; both lists stay null until assigned.
 */
using System.Collections.Generic;

namespace WELDAVIK.Licensing.Shared.SyncData
{
    public class AppSettingsSyncDataDTO
    {
        public  List<AppSettingsItemSyncDTO> AppSettingsItems { get; set; }

        public List<AppSettingsGroupSyncDTO> AppSettingsGroups { get; set; }

        public AppSettingsSyncDataDTO() {}
    }
}
