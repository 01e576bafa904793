/*
 * Extends the Xamarin.Essentials IPreferences with object get and set by key; the class constraint
 * permits the null default.
 */
using Xamarin.Essentials.Interfaces;

namespace ALTEVO.CALLAREL.Client.Interfaces.Infrastructure
{
    public interface IPreferencesExtended:IPreferences
    {
        T GetObject<T>(string key, T defaultValue = null) where T : class;
        void SetObject<T>(string key, T value) where T : class;
    }
}
