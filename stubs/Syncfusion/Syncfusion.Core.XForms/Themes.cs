// Stand-in for Syncfusion.Core.XForms: the theme resource dictionaries.
using Xamarin.Forms;

namespace Syncfusion.XForms.Themes
{
    public class SyncfusionThemeDictionary : ResourceDictionary
    {
    }

    public class DarkTheme : ResourceDictionary
    {
    }

    public class LightTheme : ResourceDictionary
    {
    }
}
