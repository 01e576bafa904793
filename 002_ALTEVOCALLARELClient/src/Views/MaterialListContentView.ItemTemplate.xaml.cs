/*
 * Builds, in code, the row template for a material list: each row is a two-column grid with a
 * 54-unit content row over a 1-unit divider row. Row-specific bindings resolve against the row
 * item, while selection mode and the confirm command come from MaterialListView, and the billable
 * flag comes from this view's own BindingContext. Column 0 holds either a tappable status icon or
 * a check label, and column 1 holds the name, the local id, the billable marker and the volume
 * with its unit.
 */
using ALTEVO.CALLAREL.Client.Helpers;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    public partial class MaterialListContentView : ContentView, IDestructible
    {
        private DataTemplate LoadDataTemplate()
        {
            // The factory lambda runs each time the template is instantiated, so every row gets
            // its own fresh views, and bindings that name no source pick up that row's item as
            // their context.
            return new DataTemplate(() =>
            {
                Grid grid = new Grid
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    RowSpacing = 0,
                    ColumnSpacing = 0,
                };
                // Gives each row a test-automation id from its item's Id, for example Id 42
                // becomes "Auto_Itm_Material_42"; the icon below follows the same pattern with its
                // own prefix.
                grid.SetBinding(AutomationIdProperty, new Binding("Id", stringFormat: "Auto_Itm_Material_{0}"));
                // Heights are parsed the way XAML would parse them: "54" and "1" are absolute
                // units, and "Auto" and "*" below make column 0 fit its content while column 1
                // takes the remaining width.
                grid.RowDefinitions.Add(new RowDefinition() { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("54") });
                grid.RowDefinitions.Add(new RowDefinition() { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("1") });
                grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });
                grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") });
                
                /// Begin Confirm Material Icon
                StackLayout confirmLayout = new StackLayout { BackgroundColor = Color.Transparent };
                Grid.SetRow(confirmLayout, 0);
                Grid.SetColumn(confirmLayout, 0);

                // The binding source is the list view itself, not the row item, so the tick
                // follows the list's selection mode. Outside multiple selection the tick shows;
                // while selecting, the check label takes its place.
                confirmLayout.SetBinding(IsVisibleProperty, new Binding("SelectionMode", converter: Application.Current.Resources["SelectionModeToInvertedVisibilityConverter"] as IValueConverter, source: MaterialListView));
                confirmLayout.HorizontalOptions = LayoutOptions.Start;
                confirmLayout.VerticalOptions = LayoutOptions.CenterAndExpand;
                TapGestureRecognizer confirmTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // The command is looked up on the list's BindingContext rather than on the row,
                // while the parameter bound to "." is the row item itself, so one command serves
                // every row and learns which material was tapped.
                confirmTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ConfirmMaterialCommand", source: MaterialListView));
                confirmTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                confirmLayout.GestureRecognizers.Add(confirmTap);

                // The 16-unit padding on left, top and bottom enlarges the tappable area around
                // the glyph inside confirmLayout.
                Label confirmImg = new Label { FontSize = 30, Padding = new Thickness(16, 16, 0, 16) };
                confirmImg.SetBinding(Xamarin.Forms.Label.AutomationIdProperty, new Binding("Id", stringFormat: "Auto_Itm_MaterialConfirmImg_{0}"));
                // The font comes from a per-platform resource, and the fixed glyph set on Text is
                // only meaningful in that font.
                confirmImg.FontFamily = (OnPlatform<string>)Application.Current.Resources["FontMaterial"];
                confirmImg.SetBinding(Label.TextColorProperty, new Binding("Status", converter: Application.Current.Resources["MaterialStatusToColorConverter"] as IValueConverter));
                confirmImg.Text = "\uE876";
                confirmImg.HorizontalOptions = LayoutOptions.Start;
                confirmImg.VerticalOptions = LayoutOptions.Center;

                confirmLayout.Children.Add(confirmImg);
                grid.Children.Add(confirmLayout);
                /// End Confirm Material Icon

                ///Begin Important Icon Section
                Label lblIsImportant = new Label { Margin = new Thickness(16, 0, 0, 0) };
                // Shares cell (0, 0) with confirmLayout; the two are bound to the same
                // SelectionMode with different converters, and the Auto column sizes to whichever
                // of them is laid out.
                Grid.SetRow(lblIsImportant, 0);
                Grid.SetColumn(lblIsImportant, 0);
                lblIsImportant.SetBinding(IsVisibleProperty,
                    new Binding("SelectionMode", converter: Application.Current.Resources["SelectionModeToVisibleConverter"] as IValueConverter, source: MaterialListView));
                lblIsImportant.Style = (Style)Application.Current.Resources["CheckLabelInListStyle"];
                // The glyph text comes from the row's IsSelected value through the named
                // converter, so it updates whenever that item property notifies a change.
                lblIsImportant.SetBinding(Label.TextProperty, new Binding("IsSelected", converter: Application.Current.Resources["BoolToIsCheckedIconFontConverter"] as IValueConverter));
                grid.Children.Add(lblIsImportant);
                ///End Important Icon Section
                
                /// Begin Label Section
                StackLayout lblSystemLayout = new StackLayout()
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0,
                    Margin = new Thickness(16, 0, 16, 0)
                };
                // This horizontal stack fills column 1 and lines up the name block, the billable
                // marker and the amount from left to right.
                Grid.SetRow(lblSystemLayout, 0);
                Grid.SetColumn(lblSystemLayout, 1);

                StackLayout lblStatusMaterialNameLayout = new StackLayout()
                {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };

                Label lblSystemName = new Label();
                lblSystemName.SetBinding(Label.StyleProperty,
                    new Binding("Status", converter: Application.Current.Resources["WorkingTimeStatusToLabelStyleConverter"] as IValueConverter));
                lblSystemName.SetBinding(Label.TextProperty, new Binding("Name"));
                lblStatusMaterialNameLayout.Children.Add(lblSystemName);

                Label lblStatusGRSIdLayout = new Label();
                lblStatusGRSIdLayout.SetBinding(Label.StyleProperty,
                    new Binding("Status", converter: Application.Current.Resources["MaterialStatusToLabelStyleConverter"] as IValueConverter, converterParameter: "true"));
                // A nested path: if IndmMaterial is null the binding yields no value and the label
                // stays empty instead of failing.
                lblStatusGRSIdLayout.SetBinding(Label.TextProperty, new Binding("IndmMaterial.GedmLocalId"));
                lblStatusMaterialNameLayout.Children.Add(lblStatusGRSIdLayout);


                lblSystemLayout.Children.Add(lblStatusMaterialNameLayout);

                /// Begin Billable Icon Section
                StackLayout billableLayout = new StackLayout();
                // Bound to this view's BindingContext, not the row item, so one page-level flag
                // shows or hides the marker on all rows at once.
                billableLayout.SetBinding(IsVisibleProperty, new Binding("BindingContext.CanShowIsBillableFlag", source: this));

                Label lblIsBillable = new Label
                {
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center
                };
                // Converts "16" exactly as a XAML FontSize attribute would, giving 16.0.
                lblIsBillable.FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("16");
                lblIsBillable.Margin = new Thickness(10, 0);
                lblIsBillable.Style = (Style)Application.Current.Resources["IconFontLabelStyle"];
                // A dynamic resource, so the color follows later changes to that resource key.
                lblIsBillable.SetDynamicResource(Label.TextColorProperty, "MyTaskNotBillableIconColor");
                // The marker is shown only when both conditions hold: the page-level flag above
                // allows it and this converter lets IsBillable through as visible.
                lblIsBillable.SetBinding(IsVisibleProperty,
                    new Binding("IsBillable", converter: Application.Current.Resources["InverseBoolConverter"] as IValueConverter));
                lblIsBillable.Text = "\uE25C";

                billableLayout.Children.Add(lblIsBillable);
                lblSystemLayout.Children.Add(billableLayout);
                /// End Billable Icon Section

                StackLayout lblAmountLayout = new StackLayout()
                {
                    HorizontalOptions = LayoutOptions.End,
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Center
                };

                Label lblSystemAmount = new Label();
                lblSystemAmount.SetBinding(Label.StyleProperty,
                    new Binding("Status", converter: Application.Current.Resources["MaterialStatusToLabelStyleConverter"] as IValueConverter));
                // Volume is formatted by the converter using the shared numeric-format constant as
                // its parameter, and the unit sits in a separate label so that each can take its
                // own style.
                lblSystemAmount.SetBinding(Label.TextProperty, new Binding("Volume", converter: Application.Current.Resources["DecimalToFormatedStringConverter"] as IValueConverter,
                    converterParameter: NumericFormatsStringFormat.DecimalGroupSeparatorThreePlaceholders));
                lblAmountLayout.Children.Add(lblSystemAmount);

                Label lblSystemAmountUM = new Label();
                lblSystemAmountUM.SetBinding(Label.StyleProperty,
                    new Binding("Status", converter: Application.Current.Resources["MaterialStatusToLabelStyleConverter"] as IValueConverter));
                lblSystemAmountUM.SetBinding(Label.TextProperty, new Binding("VolumeUnit"));
                lblAmountLayout.Children.Add(lblSystemAmountUM);

                lblSystemLayout.Children.Add(lblAmountLayout);
                /// End Label Section

                grid.Children.Add(lblSystemLayout);

                ///Begin horizontal divider
                BoxView HorizontalDivider = new BoxView
                {
                    Style = (Style)Application.Current.Resources["HorizontalDividerStyle"]
                };
                // Placed in the 1-unit row and spanning both columns, so the line runs under the
                // whole row, including the icon column.
                Grid.SetRow(HorizontalDivider, 1);
                Grid.SetColumn(HorizontalDivider, 0);
                Grid.SetColumnSpan(HorizontalDivider, 2);
                grid.Children.Add(HorizontalDivider);
                ///End horizontal divider

                return grid;
            });
        }
    }
}
