using System.Runtime.CompilerServices;
using ALTEVO.CALLAREL.Client.Localization;
using ALTEVO.CALLAREL.Client.Resources;
using ALTEVO.CALLAREL.Client.ViewModels;
using Prism.Mvvm;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
#if MERGED_ALT_ProtocolListContentView_SignerTemplate
using Xamarin.CommunityToolkit.Converters;
using i18n = ALTEVO.CALLAREL.Client.Localization.Localization;
#endif

namespace ALTEVO.CALLAREL.Client.Views
{
    public partial class ProtocolListContentView : ContentView, IDestructible
    {
        private DataTemplate CreateSignerTemplate()
        {
            // The factory runs once per row the list creates, so each row gets its own labels.
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Orientation = StackOrientation.Horizontal
                };

                var iconLabel = new Label
                {
                    FontFamily = (OnPlatform<string>)FindStaticResource("FontAwesome"),
                    HorizontalOptions = LayoutOptions.Start,
                    Text = "\uF5B7",
                    VerticalOptions = LayoutOptions.Center
                };
                iconLabel.SetDynamicResource(Label.TextColorProperty, "SecondaryTextColor");
                layout.Children.Add(iconLabel);

                var signerLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    Style = (Style)FindStaticResource("CardSubHeaderLabelStyle")
                };
                signerLabel.SetBinding(Label.TextProperty, "SignerFullName");
                // Dynamic rather than static so the colour follows theme changes at runtime; it is
                // set after Style, so it takes precedence over a colour the style may set.
                signerLabel.SetDynamicResource(Label.TextColorProperty, "SecondaryTextColor");
                layout.Children.Add(signerLabel);

                return layout;
            });
        }

        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            // Fall back to the application dictionary when the view has no local entry; the
            // indexer throws KeyNotFoundException if the key is missing there too.
            return Application.Current.Resources[key];
        }
    }
}
