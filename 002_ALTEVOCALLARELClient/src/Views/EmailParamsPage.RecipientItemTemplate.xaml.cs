/*
 * Builds, in code, the view for each recipient row: a bold name over a smaller email, then a
 * divider, with text bound to the item's Name and Email and colours taken from dynamic resources.
 * The divider's style is looked up in the page's resources first, then the application's.
 */
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ALTEVO.CALLAREL.Client.Models;

namespace ALTEVO.CALLAREL.Client.Views
{
    public partial class EmailParamsPage : ContentPage
    {
        /// <summary>
        /// Each read of this property creates a new DataTemplate, and each item it builds calls the
        /// loader below for a fresh view tree.
        /// </summary>
        private DataTemplate RecipientItemTemplate => new DataTemplate(LoadRecipientItemTemplate);

        private object LoadRecipientItemTemplate()
        {
            var layout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(10, 5, 10, 5),
                Spacing = 0
            };

            var nameLabel = new Label
            {
                FontSize = 14,
                FontAttributes = FontAttributes.Bold
            };
            nameLabel.SetBinding(Label.TextProperty, "Name");
            // A dynamic resource keeps the colour updated if the resource under this key is
            // replaced while the view is shown.
            nameLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryTextColor");
            layout.Children.Add(nameLabel);

            var emailLabel = new Label
            {
                FontSize = 11
            };
            emailLabel.SetBinding(Label.TextProperty, "Email");
            emailLabel.SetDynamicResource(Label.TextColorProperty, "SecondaryTextColor");
            layout.Children.Add(emailLabel);

            // If no style is found, Style is null and the BoxView keeps its default look.
            var divider = new BoxView
            {
                Style = FindStyle("HorizontalDividerStyle"),
                Margin = new Thickness(0, 5, 0, 5)
            };
            layout.Children.Add(divider);

            return layout;
        }

        private Style FindStyle(string key)
        {
            // A page resource under this key that is not a Style returns null here, without
            // falling back to the application's resources.
            if (Resources != null && Resources.TryGetValue(key, out var pageValue))
                return pageValue as Style;

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                return appValue as Style;

            return null;
        }
    }
}
