/*
 * Defines when syncing may run by connection type, and per-table sync configuration found by data
 * type or by table name.
 */
using WELDAVIK.DataModel.Domain.Interfaces;
using System.ComponentModel;

namespace ALTEVO.CALLAREL.Client.DataAccess
{
    /// <summary>
    /// The default is Always; numbering skips 1, so stored values are 0, 2 and 3.
    /// </summary>
    [DefaultValue(typeof(SyncByConnectionType), "Always")]
    public enum SyncByConnectionType
    {
        [Description(nameof(AppResources.SyncByConnectionType_Always))]
        Always = 0,
        [Description(nameof(AppResources.SyncByConnectionType_ViaWifiOrDesktop))]
        ViaWifiOrDesktop = 2,
        [Description(nameof(AppResources.SyncByConnectionType_Off))]
        Off = 3
    }

    public interface ISyncSettings
    {
        int MaxSyncThreadsCount { get; set; }
        SyncTableSyncConfig GetSettings<T>() where T : IData;
        SyncTableSyncConfig GetSettings(string tableName);
        void Refresh();
    }
}
