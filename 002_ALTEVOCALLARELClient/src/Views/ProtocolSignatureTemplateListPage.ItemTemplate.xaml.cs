/*
 * Builds in code the visual tree for one row of a signature template list. Each row is a grid
 * holding the name, a cloud-status icon, an open button and a thin divider underneath. Its
 * bindings read the row item's Id, Name and CloudStatus. Styles, the converter and the list view
 * element are found by searching parentValues and then application resources. parentValues should
 * be set before LoadDataTemplate runs; otherwise only application resources are searched and
 * FindReference returns null.
 */
using Prism.Navigation;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ALTEVO.CALLAREL.Client.Views
{
    public partial class ProtocolSignatureTemplateListPage : ContentPage, IDestructible
    {
        private sealed partial class ItemTemplateLoader
        {
            /// <summary>
            /// Searched in array order, so the first ancestor that holds a key or name wins over
            /// later ones.
            /// </summary>
            internal object[] parentValues;
            internal ProtocolSignatureTemplateListPage root;

            /// <summary>
            /// Each call creates a new grid and new controls, so no control is shared between rows.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var grid = new Grid()
                {
                    Margin = new Thickness(16, 0, 16, 0),
                    ColumnSpacing = 8,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition()
                        {
                            // The star column takes the width the two Auto columns leave. For
                            // example, with 328 of content width, a 24-wide icon and a 24-wide
                            // button, the name column gets 328 - 24 - 24 - 2×8 spacing = 264.
                            Width = new GridLength(1, GridUnitType.Star)
                        },
                        new ColumnDefinition()
                        {
                            Width = GridLength.Auto
                        },
                        new ColumnDefinition()
                        {
                            Width = GridLength.Auto
                        }
                    },
                    RowDefinitions =
                    {
                        new RowDefinition()
                        {
                            // A fixed 54-high content row above a 1-high divider row.
                            Height = new GridLength(54, GridUnitType.Absolute)
                        },
                        new RowDefinition()
                        {
                            Height = new GridLength(1, GridUnitType.Absolute)
                        }
                    }
                };
                // An item with Id 7 gets the automation id "Auto_Itm_SignatureTemplate_7".
                grid.SetBinding(Element.AutomationIdProperty, new Binding("Id", stringFormat: "Auto_Itm_SignatureTemplate_{0}"));

                var nameLabel = new Label()
                {
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                Grid.SetRow(nameLabel, 0);
                Grid.SetColumn(nameLabel, 0);
                // The cast throws if the key maps to something other than a Style. A missing key
                // yields null, which leaves the label unstyled.
                nameLabel.Style = (Style)FindResource("OneLineListItemLabelStyle");
                nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
                grid.Children.Add(nameLabel);

                var cloudStatusLabel = new Label()
                {
                    HorizontalOptions = LayoutOptions.End
                };
                Grid.SetRow(cloudStatusLabel, 0);
                Grid.SetColumn(cloudStatusLabel, 1);
                cloudStatusLabel.Style = (Style)FindResource("IconFontLabelStyle");
                // The converter turns the CloudStatus value into the label's text.
                cloudStatusLabel.SetBinding(Label.TextProperty, new Binding("CloudStatus", converter: (IValueConverter)FindResource("AttachmentCloudStatusToIconLabelConverter")));
                grid.Children.Add(cloudStatusLabel);

                var openButton = new SfButton();
                Grid.SetRow(openButton, 0);
                Grid.SetColumn(openButton, 2);
                openButton.SetBinding(Element.AutomationIdProperty, new Binding("Id", stringFormat: "Auto_Itm_SignatureTemplateOpen_{0}"));
                // The command lives on the list view's binding context, not on the row item, so
                // the binding points at the named list view.
                openButton.SetBinding(SfButton.CommandProperty, new Binding("BindingContext.ViewProtocolTemplateCommand", source: FindReference("SignatureTemplateListView")));
                // The path "." passes the whole row item as the command parameter.
                openButton.SetBinding(SfButton.CommandParameterProperty, new Binding("."));
                openButton.HorizontalOptions = LayoutOptions.End;
                openButton.Style = (Style)FindResource("IconButtonStyle");
                openButton.Text = "\ue89e";
                grid.Children.Add(openButton);

                var divider = new BoxView();
                Grid.SetRow(divider, 1);
                Grid.SetColumn(divider, 0);
                // Spans all three columns so the divider runs under the full row.
                Grid.SetColumnSpan(divider, 3);
                divider.Style = (Style)FindResource("HorizontalDividerStyle");
                grid.Children.Add(divider);

                return grid;
            }

            /// <summary>
            /// Ancestor resource dictionaries are checked before application resources, so a nearer
            /// definition of a key overrides an application-wide one.
            /// </summary>
            private object FindResource(string key)
            {
                if (parentValues != null)
                {
                    foreach (var parent in parentValues)
                    {
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                        {
                            return value;
                        }
                    }
                }

                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out var applicationValue))
                {
                    return applicationValue;
                }

                return null;
            }

            private object FindReference(string name)
            {
                if (parentValues == null)
                {
                    return null;
                }

                foreach (var parent in parentValues)
                {
                    // Only ancestors that carry a name scope are searched; the others are skipped.
                    if (parent is BindableObject bindable && NameScope.GetNameScope(bindable) is INameScope scope)
                    {
                        var found = scope.FindByName(name);
                        if (found != null)
                        {
                            return found;
                        }
                    }
                }

                // Reached when no ancestor's name scope knows the name.
                return null;
            }
        }
    }
}
