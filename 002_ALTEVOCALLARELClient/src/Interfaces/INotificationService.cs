/*
 * Synchronous calls to register and unregister notifications, react to a language change and check
 * push permissions.
 */
namespace ALTEVO.CALLAREL.Client.Interfaces
{
    public interface INotificationService
    {
        void RegisterUserNotifications();
        void UnregisterNotifications();
        void LanguageChanged();
        void CheckPushNotificationPermissions();
    }
}
