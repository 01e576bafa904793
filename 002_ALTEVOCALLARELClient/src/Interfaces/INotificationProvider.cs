/*
 * Asynchronously gets a PNS handle string and checks push notification permissions.
 */
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    public interface INotificationProvider
    {
        Task<string> GetPnsHandleAsync();
        void CheckPushNotificationPermissions();
    }
}
