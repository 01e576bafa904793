/*
 * Builds the data template for one signer row in the page's list, in code rather than XAML. Each
 * row is a horizontal row holding a fixed glyph from the icon font and the signer's name, bound
 * from the row's item. Fonts and styles are looked up first in the page's resources, then in the
 * application's.
 */
using Prism.Navigation;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Views
{
    public partial class OrderProtocolsListPage : ContentPage, IDestructible
    {
        #region Templates
        /// <summary>
        /// The factory runs once for each row that needs a view, so no row shares controls with
        /// another.
        /// </summary>
        private DataTemplate CreateSignerItemTemplate() => new DataTemplate(CreateSignerItemView);

        private object CreateSignerItemView()
        {
            var signerLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Horizontal
            };

            var signerIconLabel = new Label
            {
                FontFamily = (OnPlatform<string>)FindStaticResource("FontAwesome"),
                HorizontalOptions = LayoutOptions.Start,
                Text = "\uF5B7"
            };
            // A dynamic resource makes the color follow any later change to that resource key.
            signerIconLabel.SetDynamicResource(Label.TextColorProperty, "SecondaryTextColor");
            signerIconLabel.VerticalOptions = LayoutOptions.Center;
            signerLayout.Children.Add(signerIconLabel);

            var signerNameLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                LineBreakMode = LineBreakMode.TailTruncation,
                Style = (Style)FindStaticResource("CardSubHeaderLabelStyle")
            };
            // The path is resolved against each row's item, and tail truncation keeps long names
            // on one line.
            signerNameLabel.SetBinding(Label.TextProperty, new Binding("SignerFullName"));
            signerNameLabel.SetDynamicResource(Label.TextColorProperty, "SecondaryTextColor");
            signerLayout.Children.Add(signerNameLabel);

            return signerLayout;
        }

        /// <summary>
        /// Page resources win over application resources with the same key; null is returned when
        /// neither has it.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
        #endregion // Templates
    }
}
