/*
 * Builds in code the view for one serial item in a drop-down list. An outer one-column grid wraps
 * an inner two-row grid: the first row shows the bound Name in bold, and the second lines up
 * caption and value labels for GedmLocalId and SerialNumber. Styles and converters come from
 * FindResource, which walks parentValues in order before falling back to application resources, so
 * parentValues must be assigned before LoadDataTemplate runs. Caption texts come from
 * LocalizeExtension bindings rather than fixed strings.
 */
using System.Collections.Generic;
using ALTEVO.CALLAREL.Client.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    public partial class MaterialEditPage : BaseBackNavigationPage
    {
        private sealed partial class SerialItemTemplateLoader
        {
            /// <summary>
            /// FindResource searches these front to back, so an earlier element's resource wins
            /// over a later one with the same key; a null array makes that loop throw.
            /// </summary>
            internal object[] parentValues;

            internal object LoadDataTemplate()
            {
                var rootGrid = new Grid
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var itemGrid = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // Row 0 holds the name label and row 1 the details strip, both placed in column 0
                // and sized to their content.
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var nameLabel = new Label
                {
                    Margin = new Thickness(6, 6, 6, 0),
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(nameLabel, 0);
                Grid.SetColumn(nameLabel, 0);
                nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
                nameLabel.Style = (Style)FindResource("DropDownItemPrimaryLabelStyle");
                itemGrid.Children.Add(nameLabel);

                var detailsLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    Margin = new Thickness(6, 0)
                };
                Grid.SetRow(detailsLayout, 1);
                Grid.SetColumn(detailsLayout, 0);

                // The order of Children.Add calls into the horizontal stack sets the left-to-right
                // order: article caption, article, serial caption, serial.
                var articleCaptionLabel = new Label();
                articleCaptionLabel.SetBinding(Label.TextProperty, Localize("Lbl_ArticleAbbreviated"));
                // The caption's visibility is bound through the converter to the same GedmLocalId
                // value the next label displays, so caption and value follow one property.
                articleCaptionLabel.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("GedmLocalId", converter: (IValueConverter)FindResource("StringLengthToBoolConverter")));
                articleCaptionLabel.Style = (Style)FindResource("DropDownItemSecondaryLabelStyle");
                detailsLayout.Children.Add(articleCaptionLabel);

                var articleLabel = new Label { HorizontalOptions = LayoutOptions.FillAndExpand };
                articleLabel.SetBinding(Label.TextProperty, new Binding("GedmLocalId"));
                articleLabel.Style = (Style)FindResource("DropDownItemSecondaryLabelStyle");
                detailsLayout.Children.Add(articleLabel);

                var serialCaptionLabel = new Label();
                serialCaptionLabel.SetBinding(Label.TextProperty, Localize("Lbl_SerialNumberAbbreviated"));
                // Same pairing as the article caption, here driven by SerialNumber.
                serialCaptionLabel.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("SerialNumber", converter: (IValueConverter)FindResource("StringLengthToBoolConverter")));
                serialCaptionLabel.Style = (Style)FindResource("DropDownItemSecondaryLabelStyle");
                detailsLayout.Children.Add(serialCaptionLabel);

                var serialLabel = new Label { HorizontalOptions = LayoutOptions.FillAndExpand };
                serialLabel.SetBinding(Label.TextProperty, new Binding("SerialNumber"));
                serialLabel.Style = (Style)FindResource("DropDownItemSecondaryLabelStyle");
                detailsLayout.Children.Add(serialLabel);

                // The details strip is added only after all four labels are in it; the inner grid
                // then goes into the outer grid, which is the returned root.
                itemGrid.Children.Add(detailsLayout);
                rootGrid.Children.Add(itemGrid);
                return rootGrid;
            }

            /// <summary>
            /// ProvideValue is called directly through the interface with a null service provider,
            /// and the resulting binding is attached by SetBinding on the caption labels.
            /// </summary>
            private static BindingBase Localize(string key)
            {
                IMarkupExtension<BindingBase> extension = new LocalizeExtension { Key = key };
                return extension.ProvideValue(null);
            }

            /// <summary>
            /// Only entries that are VisualElements with a resource dictionary are checked;
            /// anything else in parentValues is skipped. For example, if parentValues[0] lacks
            /// "StringLengthToBoolConverter" but parentValues[1] has it, the value from
            /// parentValues[1] is returned.
            /// </summary>
            private object FindResource(string key)
            {
                foreach (var parent in parentValues)
                {
                    if (parent is VisualElement element
                        && element.Resources != null
                        && element.Resources.TryGetValue(key, out var value))
                    {
                        return value;
                    }
                }

                // Reached only when no parent element supplies the key; Application.Current may be
                // null, which the null-conditional access tolerates.
                var application = Application.Current;
                if (application?.Resources != null && application.Resources.TryGetValue(key, out var applicationValue))
                {
                    return applicationValue;
                }

                // A key missing everywhere makes LoadDataTemplate fail here instead of producing a
                // null style or converter.
                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            }
        }
    }
}
