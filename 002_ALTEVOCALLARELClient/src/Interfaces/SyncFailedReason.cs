/*
 * Lists the reasons a sync can fail. Each Description holds, through nameof, the name of its error
 * resource key.
 */
using System.ComponentModel;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    /// <summary>
    /// UnknownError is first, so it is the default value. Appending new reasons at the end keeps
    /// the existing numeric values.
    /// </summary>
    public enum SyncFailedReason
    {
        [Description(nameof(AppResources.Err_SyncUnknownError))]
        UnknownError,
        [Description(nameof(AppResources.Err_SyncNetworkError))]
        NetworkError,
        [Description(nameof(AppResources.Err_SyncBadRequest))]
        BadRequest,
        [Description(nameof(AppResources.Err_SyncUnauthorizedDevice))]
        UnauthorizedDevice,
        [Description(nameof(AppResources.Err_SyncSQLiteError))]
        SQLiteError,
        [Description(nameof(AppResources.Err_SyncPushFailed))]
        PushFailed,
        [Description(nameof(AppResources.Err_SyncAppSuspended))]
        AppSuspended
    }
}
