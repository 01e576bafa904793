using ALTEVO.CALLAREL.Client.Localization;
using ALTEVO.CALLAREL.Client.ViewModels;
#if MERGED_ALT_WorkingTimeEditPage_DisplayNameItemTemplate
using ALTEVO.CALLAREL.Client.ViewModels.ViewModelViews;
#endif
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    public partial class WorkingTimeEditPage : BaseBackNavigationPage, IDestructible
    {
        /// <summary>
        /// Builds the row template for the time zone list; each row shows the item's DisplayName,
        /// with font size and text colour taken from resources.
        /// </summary>
        private DataTemplate CreateDisplayNameItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    Padding = new Thickness(5, 5, 0, 0)
                };
                label.SetBinding(Label.TextProperty, "DisplayName");

                object fontSize;
                // The page's own resources are checked before the application's, so a page-level
                // EditorsFontSize wins; if neither holds a double, the label keeps its default
                // size.
                if ((Resources.TryGetValue("EditorsFontSize", out fontSize)
                     || (Application.Current != null && Application.Current.Resources.TryGetValue("EditorsFontSize", out fontSize)))
                    && fontSize is double size)
                {
                    label.FontSize = size;
                }

                // Bound as a dynamic resource, so the colour follows later changes to
                // PrimaryTextColor, unlike the font size, which is read once per row.
                label.SetDynamicResource(Label.TextColorProperty, "PrimaryTextColor");

                return new ViewCell
                {
                    View = label
                };
            });
        }
    }
}
