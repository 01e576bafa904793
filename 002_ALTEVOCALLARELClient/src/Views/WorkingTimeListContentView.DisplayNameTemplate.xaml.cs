/*
 * Builds a list cell template that shows each item's DisplayName in a padded label. The font size
 * is found by walking up the parent chain for a resource, then falling back to the application's
 * resources.
 */
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Views
{
    [Xamarin.Forms.Xaml.XamlFilePath("Views\\MyTaskTabbed\\WorkingTimeListContentView.xaml")]
    public partial class WorkingTimeListContentView : Xamarin.Forms.ContentView, Prism.Navigation.IDestructible
    {
        private DataTemplate CreateDisplayNameTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label();
                label.SetBinding(Label.TextProperty, "DisplayName");
                // This runs each time the template makes a cell, so the lookup uses the parents at
                // that moment; the cast fails if the resource is not a double.
                label.FontSize = (double)FindStaticResourceInParents("EditorsFontSize");
                label.SetValue(Label.PaddingProperty, new Thickness(5d, 5d, 0d, 0d));
                // This is a dynamic resource, so the text colour follows later changes to
                // PrimaryTextColor, unlike the font size.
                label.SetDynamicResource(Label.TextColorProperty, "PrimaryTextColor");

                var cell = new ViewCell();
                cell.View = label;
                return cell;
            });
        }

        private object FindStaticResourceInParents(string key)
        {
            Element element = this;
            while (element != null)
            {
                // The nearest ancestor that defines the key wins.
                if (element is VisualElement visualElement
                    && visualElement.Resources != null
                    && visualElement.Resources.TryGetValue(key, out object value))
                {
                    return value;
                }
                element = element.Parent;
            }

            if (Application.Current?.Resources != null
                && Application.Current.Resources.TryGetValue(key, out object appValue))
            {
                return appValue;
            }

            // This is reached only when no ancestor and no application resource defines the key.
            throw new System.Collections.Generic.KeyNotFoundException($"StaticResource not found for key {key}");
        }
    }
}
