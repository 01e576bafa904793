/*
 * Builds the time zone selector row for the working time list in code rather than XAML. The row is
 * a grid with its own name scope, wrapping a stack layout with a label and a platform-specific
 * combo box. Both combo box variants are configured against the same binding context paths
 * (TimeZoneInfos, SelectedTimeZoneInfo), but at most one is ever added to the layout.
 * FindStaticResource resolves style and size resources, checking the view's own dictionary before
 * the application's.
 */
using ALTEVO.CALLAREL.Client.Localization;
using ALTEVO.CALLAREL.Client.Views.CustomControls;
using Prism.Behaviors;
using Syncfusion.XForms.ComboBox;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    public partial class WorkingTimeListContentView
    {
        Grid CreateTimeZoneSelector()
        {
            bool isPhone = Device.Idiom == TargetIdiom.Phone;

            var grid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            // The grid gets its own name scope so each combo box registered below can be looked up
            // by name within this grid.
            var nameScope = new NameScope();
            NameScope.SetNameScope(grid, nameScope);

            // On phones the label sits above the combo box; on other idioms they sit side by side,
            // with both vertically centred.
            var stackLayout = new StackLayout
            {
                Margin = new Thickness(16d, 0d),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = isPhone ? StackOrientation.Vertical : StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            // The whole row, label included, is hidden when the inherited binding context reports
            // time zone support as off.
            stackLayout.SetBinding(VisualElement.IsVisibleProperty, "IsTimezoneSupportEnabled");

            var label = new Label
            {
                HorizontalOptions = isPhone ? LayoutOptions.FillAndExpand : LayoutOptions.Start,
                VerticalOptions = isPhone ? LayoutOptions.Start : LayoutOptions.Center
            };
            label.SetDynamicResource(VisualElement.StyleProperty, "ListViewSmallContentSecondaryLabelStyle");
            label.SetBinding(Label.TextProperty, Localize("Lbl_DisplayTimesFor"));
            stackLayout.Children.Add(label);

            var customComboBox = new CustomComboBox { StyleId = "CustomComboBoxTimeZone" };
            ((INameScope)nameScope).RegisterName("CustomComboBoxTimeZone", customComboBox);
            customComboBox.SetValue(Element.AutomationIdProperty, "Auto_Cmb_WorkingTimesTimeZone");
            // DisplayName is the member shown for each time zone entry, and at most ten
            // suggestions are listed.
            customComboBox.SetBinding(SfComboBox.DataSourceProperty, "TimeZoneInfos");
            customComboBox.SetValue(SfComboBox.DisplayMemberPathProperty, "DisplayName");
            customComboBox.HorizontalOptions = LayoutOptions.FillAndExpand;
            customComboBox.SetValue(SfComboBox.MaximumSuggestionProperty, 10);
            customComboBox.SetBinding(SfComboBox.SelectedItemProperty, "SelectedTimeZoneInfo");
            // The cast throws if the resolved resource is not a Style.
            customComboBox.Style = (Style)FindStaticResource("DefaultComboBoxStyle");
            customComboBox.SetDynamicResource(SfComboBox.TextColorProperty, "SelectedTimeZoneColor");
            customComboBox.VerticalOptions = isPhone ? LayoutOptions.Start : LayoutOptions.Center;
            // Selection changes on this control reach the view model through
            // OnTimeZoneChangedCommand rather than through a code-behind handler.
            var timeZoneChangedBehavior = new EventToCommandBehavior { EventName = "SelectionChanged" };
            timeZoneChangedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "OnTimeZoneChangedCommand");
            customComboBox.Behaviors.Add(timeZoneChangedBehavior);

            // This control binds the selected item explicitly two-way and reports changes through
            // the code-behind handlers subscribed below.
            var comboBox = new CustomControls.ComboBox { StyleId = "ComboBoxTimeZone" };
            ((INameScope)nameScope).RegisterName("ComboBoxTimeZone", comboBox);
            comboBox.HorizontalOptions = LayoutOptions.FillAndExpand;
            comboBox.VerticalOptions = isPhone ? LayoutOptions.Start : LayoutOptions.Center;
            comboBox.SetValue(CustomControls.ComboBox.EntryDisplayPathProperty, "DisplayName");
            comboBox.SetBinding(CustomControls.ComboBox.ItemsSourceProperty, "TimeZoneInfos");
            comboBox.SetBinding(CustomControls.ComboBox.PlaceholderProperty, Localize("Lbl_EnterSearchText"));
            comboBox.SetBinding(CustomControls.ComboBox.SelectedItemProperty, "SelectedTimeZoneInfo", BindingMode.TwoWay);
            comboBox.SelectedItemChanged += ComboBox_SelectedItemChanged;
            comboBox.TextChanged += ComboBox_TextChanged;
            comboBox.SetValue(CustomControls.ComboBox.VisualProperty, VisualMarker.Material);
            // The value is unboxed, so the resource must be stored as a double; an int here would
            // throw.
            comboBox.EntryFontSize = (double)FindStaticResource("EditorsFontSize");
            comboBox.SetValue(CustomControls.ComboBox.ListViewHeightRequestProperty, 100d);
            comboBox.SetDynamicResource(CustomControls.ComboBox.EntryTextColorProperty, "SelectedTimeZoneColor");
            comboBox.SetValue(CustomControls.ComboBox.ItemTemplateProperty, CreateDisplayNameTemplate());

            // Both controls are built and wired on every platform, but only one is added.
            // Platforms other than iOS, Android and UWP get the label with no combo box.
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                case Device.Android:
                    stackLayout.Children.Add(customComboBox);
                    break;
                case Device.UWP:
                    stackLayout.Children.Add(comboBox);
                    break;
            }

            grid.Children.Add(stackLayout);
            return grid;
        }

        object FindStaticResource(string key)
        {
            // A missing local dictionary, or a key not found in it, falls through to the
            // application resources. That indexer has no fallback, so a key found in neither
            // dictionary is not handled here.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
