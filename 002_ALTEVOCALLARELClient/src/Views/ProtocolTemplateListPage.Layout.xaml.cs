/*
 * Builds the protocol template page's view tree in code. A root grid holds a six-row main grid,
 * with a busy indicator added after it so it draws on top. The main grid stacks caption/value
 * pairs bound to GenerationParams, a divider, a hint, a search/sort bar, a multi-select list whose
 * taps go to ItemTappedCommand, and four footer command buttons. Helper methods handle
 * localization, resource lookup and building labels and buttons.
 */
namespace ALTEVO.CALLAREL.Client.Views {
    using Xamarin.Forms;
    using Prism.Behaviors;
    using Prism.Mvvm;
    using Syncfusion.ListView.XForms;
    using Syncfusion.XForms.Buttons;
    using ALTEVO.CALLAREL.Client.Localization;
    using ALTEVO.CALLAREL.Client.Views.CustomControls;

    public partial class ProtocolTemplateListPage : Xamarin.Forms.ContentPage, Prism.Navigation.IDestructible {
        private Grid mainGrid;
        /// <summary>
        /// Registered in the page's name scope under this name so it can be found by name.
        /// </summary>
        private SfListView ProtocolTemplateListView;

        /// <summary>
        /// Main grid rows in order: details, a 1-unit divider, a 30-unit hint, the action bar, the
        /// list (star, so it takes the leftover height), then the footer.
        /// </summary>
        private void InitializeComponent() {
            SetValue(ViewModelLocator.AutowireViewModelProperty, true);
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            SetBinding(Xamarin.Forms.Page.TitleProperty, Localize("Hdr_ProtocolTemplates"));

            var rootGrid = new Grid {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            rootGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "AppBackgroundColor");

            mainGrid = new Grid {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var detailsGrid = new Grid { Margin = new Thickness(16) };
            Grid.SetRow(detailsGrid, 0);
            detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            detailsGrid.Children.Add(CreateCaptionLabel("Lbl_ProtocolName", 0));
            detailsGrid.Children.Add(CreateCaptionLabel("Lbl_ProtocolKind", 1));
            detailsGrid.Children.Add(CreateCaptionLabel("Lbl_AttachmentUsageType", 2));
            detailsGrid.Children.Add(CreateCaptionLabel("Lbl_ProtocolFileFormat", 3));
            detailsGrid.Children.Add(CreateValueLabel("GenerationParams.Name", 0, null));
            detailsGrid.Children.Add(CreateValueLabel("GenerationParams.Kind", 1, GetResource<IValueConverter>("EnumToTranslatedDescriptionConverter")));
            detailsGrid.Children.Add(CreateValueLabel("GenerationParams.UsageType", 2, GetResource<IValueConverter>("EnumToTranslatedDescriptionConverter")));
            detailsGrid.Children.Add(CreateValueLabel("GenerationParams.OutputFormat", 3, GetResource<IValueConverter>("EnumToTranslatedDescriptionConverter")));
            mainGrid.Children.Add(detailsGrid);

            var divider = new BoxView { Style = GetResource<Style>("HorizontalDividerStyle") };
            Grid.SetRow(divider, 1);
            mainGrid.Children.Add(divider);

            var headerLabel = new Label { Padding = new Thickness(16) };
            Grid.SetRow(headerLabel, 2);
            headerLabel.SetBinding(Label.TextProperty, Localize("Lbl_TapOnTemplateGenerateProtocol"));
            mainGrid.Children.Add(headerLabel);

            var listActionBar = new ListActionBar();
            Grid.SetRow(listActionBar, 3);
            listActionBar.SetBinding(ListActionBar.InfoTextProperty, new Binding("ListInfo"));
            listActionBar.SetBinding(ListActionBar.SearchTextProperty, new Binding("SearchText", BindingMode.TwoWay));
            listActionBar.SetBinding(ListActionBar.SearchPlaceholderProperty, Localize("Lbl_EnterSearchText"));
            listActionBar.SetBinding(ListActionBar.SearchCommandProperty, new Binding("SearchCommand"));
            listActionBar.SetBinding(ListActionBar.SortCommandProperty, new Binding("SortCommand"));
            listActionBar.SetBinding(ListActionBar.IsSortActiveProperty, new Binding("IsListSorted"));
            mainGrid.Children.Add(listActionBar);

            ProtocolTemplateListView = new SfListView();
            var nameScope = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
            ((Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("ProtocolTemplateListView", ProtocolTemplateListView);
            Grid.SetRow(ProtocolTemplateListView, 4);
            ProtocolTemplateListView.SetValue(Element.AutomationIdProperty, "Auto_Viw_ProtocolTemplateList");
            ProtocolTemplateListView.SetValue(SfListView.ItemSizeProperty, 55d);
            ProtocolTemplateListView.SetBinding(SfListView.ItemsSourceProperty, new Binding("Items"));
            ProtocolTemplateListView.SetBinding(SfListView.DataSourceProperty, new Binding("ItemsDs"));
            ProtocolTemplateListView.Style = GetResource<Style>("ListViewStyle");
            ProtocolTemplateListView.SetValue(SfListView.AllowGroupExpandCollapseProperty, false);
            ProtocolTemplateListView.SetValue(SfListView.SelectionModeProperty, Syncfusion.ListView.XForms.SelectionMode.Multiple);

            var itemTappedBehavior = new EventToCommandBehavior();
            itemTappedBehavior.SetValue(EventToCommandBehavior.EventNameProperty, "ItemTapped");
            itemTappedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("ItemTappedCommand"));
            itemTappedBehavior.EventArgsConverter = GetResource<IValueConverter>("SfItemTappedEventArgsConverter");
            ProtocolTemplateListView.Behaviors.Add(itemTappedBehavior);

            var itemTemplate = new DataTemplate();
            var itemTemplateLoader = new ItemTemplateLoader();
            itemTemplateLoader.parentValues = new object[] { itemTemplate, ProtocolTemplateListView, mainGrid, rootGrid, this };
            itemTemplateLoader.root = this;
            ((Xamarin.Forms.Internals.IDataTemplate)itemTemplate).LoadTemplate = itemTemplateLoader.LoadDataTemplate;
            ProtocolTemplateListView.SetValue(SfListView.ItemTemplateProperty, itemTemplate);
            mainGrid.Children.Add(ProtocolTemplateListView);

            var footerActionBarGrid = new Grid();
            Grid.SetRow(footerActionBarGrid, 5);
            footerActionBarGrid.Style = GetResource<Style>("FooterActionBarGridStyle");
            footerActionBarGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var footerButtonStackLayout = new StackLayout();
            Grid.SetRow(footerButtonStackLayout, 0);
            footerButtonStackLayout.Style = GetResource<Style>("FooterButtonStackLayoutStyle");
            footerButtonStackLayout.Children.Add(CreateFooterButton("UseDemoTemplateCommand", "\uE3C9", "Lbl_UseDefaultTemplate", "Auto_Btn_ProtocolTemplateUseDemoTemplate"));
            footerButtonStackLayout.Children.Add(CreateFooterButton("ViewDemoTemplateCommand", "\uE89E", "Lbl_ViewDefaultTemplate", "Auto_Btn_ProtocolTemplateViewDemoTemplate"));
            footerButtonStackLayout.Children.Add(CreateFooterButton("PickTemplateCommand", "\uE2C8", "Btn_PickTemplate", "Auto_Btn_ProtocolTemplatePickTemplate"));
            footerButtonStackLayout.Children.Add(CreateFooterButton("SyncTemplatesCommand", "\uE627", "Btn_SynchronizeTemplates", "Auto_Btn_ProtocolTemplateSyncTemplates"));
            footerActionBarGrid.Children.Add(footerButtonStackLayout);
            mainGrid.Children.Add(footerActionBarGrid);

            rootGrid.Children.Add(mainGrid);

            var busyIndicator = new Syncfusion.SfBusyIndicator.XForms.SfBusyIndicator();
            busyIndicator.Style = GetResource<Style>("MainBusyIndicatorStyle");
            rootGrid.Children.Add(busyIndicator);

            Content = rootGrid;
        }

        private static BindingBase Localize(string key) {
            var extension = new LocalizeExtension();
            extension.Key = key;
            // Passes a null service provider and returns the binding the extension builds for the
            // key.
            return ((Xamarin.Forms.Xaml.IMarkupExtension<BindingBase>)extension).ProvideValue(null);
        }

        private static T GetResource<T>(string key) {
            // The cast fails if the resource under the key is not a T.
            return (T)Application.Current.Resources[key];
        }

        /// <summary>
        /// Captions sit in column 0 and values in column 1, so the shared row index pairs each
        /// caption with its value.
        /// </summary>
        private static Label CreateCaptionLabel(string key, int row) {
            var label = new Label();
            Grid.SetColumn(label, 0);
            Grid.SetRow(label, row);
            label.SetBinding(Label.TextProperty, Localize(key));
            label.SetDynamicResource(Label.TextColorProperty, "PrimaryTextColor");
            label.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
            return label;
        }

        private static Label CreateValueLabel(string path, int row, IValueConverter converter) {
            var label = new Label();
            Grid.SetColumn(label, 1);
            Grid.SetRow(label, row);
            // The converter may be null, as it is for the name row.
            label.SetBinding(Label.TextProperty, new Binding(path, converter: converter));
            label.SetDynamicResource(Label.TextColorProperty, "SecondaryTextColor");
            label.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
            return label;
        }

        private static FooterButton CreateFooterButton(string commandPath, string glyph, string labelKey, string automationId) {
            var button = new FooterButton();
            button.SetBinding(SfButton.CommandProperty, new Binding(commandPath));
            // The glyph is an icon-font character, drawn with the FontMaterial family set next.
            button.SetValue(FooterButton.IconFontImageProperty, glyph);
            button.IconFontFamily = GetResource<OnPlatform<string>>("FontMaterial");
            button.SetBinding(FooterButton.IconLabelProperty, Localize(labelKey));
            button.SetValue(Element.AutomationIdProperty, automationId);
            return button;
        }
    }
}
