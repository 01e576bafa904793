#if MERGED_ALT_ActualStockListFilterPage_Layout
using ALTEVO.CALLAREL.Client.ViewModels.Filters;
#endif
using ALTEVO.CALLAREL.Client.Views.CustomControls;
using Prism.Behaviors;
using Prism.Navigation;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.TextInputLayout;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    public partial class ActualStockListFilterPage : ContentPage
    {
        /// <summary>
        /// Builds the whole view tree in code; every helper below resolves styles through
        /// FindResource, so page-level styles must be added before any helper that looks them up
        /// runs.
        /// </summary>
        public ActualStockListFilterPage()
        {
            InitializeComponent();

#if MERGED_ALT_ActualStockListFilterPage_Layout
            // Replaces the localized binding set on Title during InitializeComponent with a plain
            // string, so the title no longer follows later changes to the localization binding.
            Title = Localization.Resources.Hdr_Filter;
#endif

            this.SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
        }

        private void InitializeComponent()
        {
            this.SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            SetBinding(TitleProperty, Localize("Hdr_Filter"));

            Resources.Add("FilterItemStacklayoutStyle", new Style(typeof(StackLayout))
            {
                Setters =
                {
                    new Setter { Property = StackLayout.OrientationProperty, Value = StackOrientation.Vertical },
                    new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Start },
                    new Setter { Property = StackLayout.SpacingProperty, Value = 6d }
                }
            });
            Resources.Add("FilterItemHorizontalStacklayoutStyle", new Style(typeof(StackLayout))
            {
                Setters =
                {
                    new Setter { Property = StackLayout.OrientationProperty, Value = StackOrientation.Horizontal },
                    new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand },
                    new Setter { Property = StackLayout.SpacingProperty, Value = 16d }
                }
            });

            var rootGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            rootGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "AppBackgroundColor");

            mainGrid = new Grid
            {
                StyleId = "mainGrid",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0d,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var contentStack = new StackLayout { Spacing = 16d };
            contentStack.Style = (Style)FindResource("EditPageBaseStackStyle");

            contentStack.Children.Add(CreateFilterPickerRow());
            contentStack.Children.Add(CreateSettingsDividerRow());
            contentStack.Children.Add(CreateFilterNameInput());
            contentStack.Children.Add(CreateSearchTextInput());
            contentStack.Children.Add(CreateAssistantMaterialSwitch());
            contentStack.Children.Add(CreateWarehouseSection());

            var scrollView = new ScrollView { Content = contentStack };
            Grid.SetRow(scrollView, 0);
            mainGrid.Children.Add(scrollView);
            mainGrid.Children.Add(CreateFooter());

            rootGrid.Children.Add(mainGrid);

            var busyIndicator = new Syncfusion.SfBusyIndicator.XForms.SfBusyIndicator();
            busyIndicator.Style = (Style)FindResource("MainBusyIndicatorStyle");
            rootGrid.Children.Add(busyIndicator);

            Content = rootGrid;
        }

        /// <summary>
        /// The picker row and the divider row below share the same visibility binding, so they
        /// always appear and disappear together.
        /// </summary>
        private View CreateFilterPickerRow()
        {
            var row = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal
            };
            row.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsFilterPickerVisible"));

            var picker = new Picker
            {
                AutomationId = "Auto_Pck_Filter",
                ItemDisplayBinding = new Binding("FilterName")
            };
            picker.SetBinding(Picker.ItemsSourceProperty, new Binding("Filters"));
            picker.SetBinding(Picker.SelectedItemProperty, new Binding("SelectedFilter"));

            var pickerLayout = new SfTextInputLayout { HorizontalOptions = LayoutOptions.FillAndExpand };
            pickerLayout.SetBinding(SfTextInputLayout.HintProperty, Localize("Lbl_FilterActive"));
            pickerLayout.InputView = picker;
            row.Children.Add(pickerLayout);

            // Icon buttons show a font glyph as their text; the glyph only renders when
            // IconButtonStyle supplies the matching icon font.
            row.Children.Add(CreateIconButton("AddFilterCommand", "\uE145"));
            row.Children.Add(CreateIconButton("DeleteCommand", "\uE872"));

            return row;
        }

        /// <summary>
        /// The style is applied after the command binding and before the text, so the glyph set
        /// afterwards is not overwritten by any Text setter in the style.
        /// </summary>
        private SfButton CreateIconButton(string commandPath, string glyph)
        {
            var button = new SfButton { HorizontalOptions = LayoutOptions.End };
            button.SetBinding(SfButton.CommandProperty, new Binding(commandPath));
            button.Style = (Style)FindResource("IconButtonStyle");
            button.SetValue(SfButton.TextProperty, glyph);
            return button;
        }

        private View CreateSettingsDividerRow()
        {
            var row = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 16d
            };
            row.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsFilterPickerVisible"));

            row.Children.Add(CreateDivider());

            var label = new Label { HorizontalOptions = LayoutOptions.Center };
            label.SetBinding(Label.TextProperty, Localize("Lbl_FilterSettings"));
            label.SetDynamicResource(Label.TextColorProperty, "PrimaryTextColor");
            row.Children.Add(label);

            row.Children.Add(CreateDivider());

            return row;
        }

        /// <summary>
        /// The style is assigned after HeightRequest, so a height setter in HorizontalDividerStyle
        /// replaces the 1-unit height; VerticalOptions is set after the style so centering always
        /// wins.
        /// </summary>
        private BoxView CreateDivider()
        {
            var divider = new BoxView { HeightRequest = 1d };
            divider.Style = (Style)FindResource("HorizontalDividerStyle");
            divider.VerticalOptions = LayoutOptions.Center;
            return divider;
        }

        /// <summary>
        /// Validation runs on every keystroke through the TextChanged event, so the error text and
        /// error state refresh while typing rather than on leaving the field.
        /// </summary>
        private View CreateFilterNameInput()
        {
            var layout = new SfTextInputLayout();
            // Only the first validation message is shown, because the converter reduces the error
            // collection to one entry.
            layout.SetBinding(SfTextInputLayout.ErrorTextProperty, new Binding("FilterName.Errors")
            {
                Converter = (IValueConverter)FindResource("FirstValidationErrorConverter")
            });
            layout.SetBinding(SfTextInputLayout.HasErrorProperty, new Binding("FilterName.IsNotValid"));
            layout.SetBinding(SfTextInputLayout.HintProperty, Localize("Lbl_FilterName"));

            var entry = new Entry { AutomationId = "Auto_Ent_FilterName" };
            entry.SetBinding(Entry.TextProperty, new Binding("FilterName.Value"));

            var validateBehavior = new EventToCommandBehavior { EventName = "TextChanged" };
            validateBehavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("ValidateFilterCommand"));
            entry.Behaviors.Add(validateBehavior);

            layout.InputView = entry;
            return layout;
        }

        private View CreateSearchTextInput()
        {
            var layout = new SfTextInputLayout();
            layout.SetBinding(SfTextInputLayout.HelperTextProperty, Localize("Lbl_FilterSearchedTextHelp"));
            layout.SetBinding(SfTextInputLayout.HintProperty, Localize("Lbl_FilterSearchedText"));

            var entry = new Entry { AutomationId = "Auto_Ent_FilterSearchedText" };
            entry.SetBinding(Entry.TextProperty, new Binding("SearchText"));

            layout.InputView = entry;
            return layout;
        }

        /// <summary>
        /// The switch reads "checked" as the inverse of CanShowAssistantMaterial; for that reason
        /// the checked detail text uses the "Off" resource and the unchecked one uses "On".
        /// </summary>
        private View CreateAssistantMaterialSwitch()
        {
            var labeledSwitch = new LabeledSwitch
            {
                Margin = new Thickness(0d, 30d),
                AutomationId = "Auto_Swh_CanShowAssistantMaterial"
            };
            labeledSwitch.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsAssistantFeatureAvailable"));
            labeledSwitch.SetBinding(LabeledSwitch.TitleProperty, Localize("Lbl_WarehouseActualStockListFilterPage"));
            labeledSwitch.SetBinding(LabeledSwitch.DetailCheckedProperty, Localize("Lbl_CanShowAssistantMaterialInfoOff"));
            labeledSwitch.SetBinding(LabeledSwitch.DetailUncheckedProperty, Localize("Lbl_CanShowAssistantMaterialInfoOn"));
            // TwoWay with an inverting converter: turning the switch on writes false back to
            // CanShowAssistantMaterial, and turning it off writes true.
            labeledSwitch.SetBinding(LabeledSwitch.IsCheckedProperty, new Binding("CanShowAssistantMaterial")
            {
                Mode = BindingMode.TwoWay,
                Converter = (IValueConverter)FindResource("InverseBoolConverter")
            });
            // Subscribing here links the switch animation to the page-wide enable state handled in
            // LabeledSwitch_OnStateChanged.
            labeledSwitch.StateChanged += LabeledSwitch_OnStateChanged;
            return labeledSwitch;
        }

        private View CreateWarehouseSection()
        {
            var section = new StackLayout();
            section.Style = (Style)FindResource("FilterItemStacklayoutStyle");

            var label = new Label();
            label.SetBinding(Label.TextProperty, Localize("Lbl_Warehouse"));
            label.SetDynamicResource(Label.TextColorProperty, "SecondaryTextColor");
            section.Children.Add(label);

            // Filter-type chips allow several warehouses to be selected at once, and the chosen
            // items are kept in SelectedWarehouses.
            var chipGroup = new SfChipGroup();
            chipGroup.SetValue(SfChipGroup.DisplayMemberPathProperty, "DisplayValue");
            // OneWay because the chip group only displays the warehouse list and never replaces
            // it.
            chipGroup.SetBinding(SfChipGroup.ItemsSourceProperty, new Binding("Warehouses") { Mode = BindingMode.OneWay });
            chipGroup.SetBinding(SfChipGroup.SelectedItemsProperty, new Binding("SelectedWarehouses"));
            chipGroup.Style = (Style)FindResource("ChipFilterGroupStyle");
            chipGroup.SetValue(SfChipGroup.TypeProperty, SfChipsType.Filter);

            // A wrapping row layout lets chips continue on the next line instead of extending past
            // the screen width.
            var chipLayout = new FlexLayout
            {
                AlignContent = FlexAlignContent.Start,
                AlignItems = FlexAlignItems.Start,
                Direction = FlexDirection.Row,
                HorizontalOptions = LayoutOptions.Start,
                JustifyContent = FlexJustify.Start,
                VerticalOptions = LayoutOptions.Center,
                Wrap = FlexWrap.Wrap
            };
            chipGroup.SetValue(SfChipGroup.ChipLayoutProperty, chipLayout);
            section.Children.Add(chipGroup);

            return section;
        }

        /// <summary>
        /// The footer sits in the Auto-height second row of mainGrid, under the scrolling content,
        /// so the action buttons stay in view while the form scrolls.
        /// </summary>
        private View CreateFooter()
        {
            var footerGrid = new Grid();
            Grid.SetRow(footerGrid, 1);
            footerGrid.Style = (Style)FindResource("FooterActionBarGridStyle");
            footerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var buttons = new StackLayout();
            Grid.SetRow(buttons, 0);
            buttons.Style = (Style)FindResource("FooterButtonStackLayoutStyle");

            // Buttons are added left to right in this order: cancel, clear, deactivate, apply.
            buttons.Children.Add(CreateFooterButton("Auto_Btn_FilterCancel", "CancelCommand", "\uE5C4", "Btn_Cancel"));
            buttons.Children.Add(CreateFooterButton("Auto_Btn_FilterClear", "ClearCommand", "\uE14C", "Btn_Clear"));
            buttons.Children.Add(CreateFooterButton("Auto_Btn_FilterDeactivate", "DeactivateCommand", "\uE646", "Btn_DeactivateFilter"));
            buttons.Children.Add(CreateFooterButton("Auto_Btn_FilterApply", "ApplyCommand", "\uE876", "Btn_Apply"));

            footerGrid.Children.Add(buttons);
            return footerGrid;
        }

        private FooterButton CreateFooterButton(string automationId, string commandPath, string glyph, string labelKey)
        {
            var button = new FooterButton { AutomationId = automationId };
            button.SetBinding(SfButton.CommandProperty, new Binding(commandPath));
            // The cast assumes the FontMaterial resource is an OnPlatform<string>; any other type throws
            // InvalidCastException.
            button.IconFontFamily = (OnPlatform<string>)FindResource("FontMaterial");
            button.SetValue(FooterButton.IconFontImageProperty, glyph);
            button.SetBinding(FooterButton.IconLabelProperty, Localize(labelKey));
            return button;
        }

        /// <summary>
        /// Page resources are checked first and application resources second. When neither has the
        /// key, the application dictionary indexer throws KeyNotFoundException.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            return Application.Current.Resources[key];
        }

        private static BindingBase Localize(string key)
        {
            // The localization markup extension is called directly with no service provider, so it
            // has to build its binding without one.
            return ((IMarkupExtension<BindingBase>)new Localization.LocalizeExtension { Key = key }).ProvideValue(null);
        }
    }
}
