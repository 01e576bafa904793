/*
 * Extends the mobile-service sync handler so table types can be excluded from sync.
 */
using System;
using Microsoft.WindowsAzure.MobileServices.Sync;

namespace ALTEVO.CALLAREL.Client.DataAccess
{
    public interface ISyncHandler : IMobileServiceSyncHandler
    {
        void ExcludeFromSync<T>() where T : EntityData;
        void ExcludeFromSync(Type tableType);
    }
}
