/*
 * Switches the app between light and dark by swapping resource dictionaries in the application's
 * merged dictionaries and setting UserAppTheme, and stores the user's choice as an int in
 * Preferences under "AppTheme". SetTheme applies an explicit choice, while HandleOsThemeChange
 * reacts to OS theme changes only when the stored choice is SystemDefault. Both go through
 * _ChangeToTheme, which resolves SystemDefault against AppInfo.RequestedTheme.
 */
using System.Collections.Generic;
using System.Linq;
using ALTEVO.CALLAREL.Client.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using XForms = Syncfusion.XForms;

namespace ALTEVO.CALLAREL.Client.Styles
{
    public static class StyleHelper
    {
        public static string CurrentThemePreferencesKey = "AppTheme";
        public static T TryGetResourceValue<T>(string keyName)
        {
            // Needs Application.Current to exist. A found value is cast directly, so a value of
            // another type throws InvalidCastException, and a missing key returns default(T), for
            // example null for OnPlatform<string>.
            if (Application.Current.Resources.TryGetValue(keyName, out var value))
            {
                return (T)value;
            }
            else
            {
                return default(T);
            }
        }

        /// <summary>
        /// When defaultValue is null this returns default(T), which for reference types is that
        /// same null.
        /// </summary>
        public static T TryGetResourceValue<T>(string keyName, T defaultValue)
        {
            if (Application.Current.Resources.TryGetValue(keyName, out var value))
            {
                return (T)value;
            }
            else if (defaultValue != null)
            {
                return defaultValue;
            }
            else
            {
                return default(T);
            }
        }

        public static Theme GetThemeChoosedByUser()
        {
            int preference = Preferences.Get(
                key: CurrentThemePreferencesKey,
                defaultValue: (int)Theme.SystemDefault);

            // Enum.ToObject does not check the stored number, so an int outside the Theme members
            // comes back as an unnamed Theme value; with nothing stored, SystemDefault is
            // returned.
            return (Theme)System.Enum.ToObject(typeof(Theme), preference);
        }

        public static void SetTheme(Theme theme)
        {
            Theme currentTheme = Application.Current.UserAppTheme.ToTheme();

            // Returns early only for a repeated explicit choice: Dark while UserAppTheme is
            // already Dark stops here, but SystemDefault always goes on, because the OS theme it
            // resolves to may differ from the loaded dictionaries.
            if (theme == currentTheme && theme != Theme.SystemDefault)
                return;

            _ChangeToTheme(theme);

            Preferences.Set(
                key: CurrentThemePreferencesKey,
                value: (int)theme);

            // Set after the dictionaries are swapped; SystemDefault maps to
            // OSAppTheme.Unspecified.
            Application.Current.UserAppTheme = theme.ToOsAppTheme();

        }

        private static void _ChangeToTheme(Theme theme)
        {
            ICollection<ResourceDictionary> mergedDictionaries = Application.Current.Resources.MergedDictionaries;
            if (mergedDictionaries == null)
                return;

            switch (theme)
            {
                case Theme.Dark:
                    _SetDarkTheme(mergedDictionaries);
                    break;
                case Theme.Light:
                    _SetLightTheme(mergedDictionaries);
                    break;
                case Theme.SystemDefault:
                    if (AppInfo.RequestedTheme == AppTheme.Dark)
                        _SetDarkTheme(mergedDictionaries);
                    else
                        _SetLightTheme(mergedDictionaries);
                    break;
            }
        }
        public static void HandleOsThemeChange(OSAppTheme oSAppTheme)
        {
            const Theme defaultTheme = Theme.SystemDefault;
            Theme currentTheme = GetThemeChoosedByUser();
            // A stored Light or Dark choice overrides the OS, so only SystemDefault lets OS
            // changes through.
            if (defaultTheme != currentTheme)
            {
                return;
            }
            Theme osTheme = ToTheme(oSAppTheme);
            _ChangeToTheme(osTheme);
            // Unspecified keeps the app following the OS instead of fixing the theme just applied.
            Application.Current.UserAppTheme = OSAppTheme.Unspecified;
        }

        private static void _SetLightTheme(ICollection<ResourceDictionary> mergedDictionaries)
        {
            // Removes the Syncfusion dark dictionary before adding a new Syncfusion light one,
            // then makes the same swap for the app's own dictionaries.
            XForms.Themes.DarkTheme syncfusionDarkTheme = mergedDictionaries.OfType<XForms.Themes.DarkTheme>().FirstOrDefault();
            if (syncfusionDarkTheme != null)
            {
                mergedDictionaries.Remove(syncfusionDarkTheme);
            }
            mergedDictionaries.Add(new XForms.Themes.LightTheme());

            DarkTheme darkTheme = mergedDictionaries.OfType<DarkTheme>().FirstOrDefault();
            if (darkTheme != null)
            {
                mergedDictionaries.Remove(darkTheme);
            }
            mergedDictionaries.Add(new LightTheme());
        }

        private static void _SetDarkTheme(ICollection<ResourceDictionary> mergedDictionaries)
        {
            XForms.Themes.LightTheme syncfusionLightTheme = mergedDictionaries.OfType<XForms.Themes.LightTheme>().FirstOrDefault();
            if (syncfusionLightTheme != null)
            {
                mergedDictionaries.Remove(syncfusionLightTheme);
            }
            mergedDictionaries.Add(new XForms.Themes.DarkTheme());

            LightTheme lightTheme = mergedDictionaries.OfType<LightTheme>().FirstOrDefault();
            if (lightTheme != null)
            {
                mergedDictionaries.Remove(lightTheme);
            }
            mergedDictionaries.Add(new DarkTheme());
        }

        public static Theme ToTheme(this OSAppTheme oSAppTheme)
        {
            switch (oSAppTheme)
            {
                case OSAppTheme.Light:
                    return Theme.Light;
                case OSAppTheme.Dark:
                    return Theme.Dark;
                default:
                    return Theme.SystemDefault;
            }
        }

        public static OSAppTheme ToOsAppTheme(this Theme theme)
        {
            switch (theme)
            {
                case Theme.Dark:
                    return OSAppTheme.Dark;
                case Theme.Light:
                    return OSAppTheme.Light;
                case Theme.SystemDefault:
                    return OSAppTheme.Unspecified;
                default:
                    return OSAppTheme.Unspecified;
            }
        }
    }
}
