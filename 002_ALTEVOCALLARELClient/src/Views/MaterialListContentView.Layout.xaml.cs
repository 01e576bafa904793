using System.Linq;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Localization;
using ALTEVO.CALLAREL.Client.ViewModels;
#if MERGED_ALT_MaterialListContentView_Layout
using ALTEVO.CALLAREL.Client.ViewModels.MyTaskTabbed;
#endif
using ALTEVO.CALLAREL.Client.Views.CustomControls;
using Prism.Behaviors;
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using Syncfusion.SfBusyIndicator.XForms;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    public partial class MaterialListContentView : ContentView, IDestructible
    {
#if MERGED_ALT_MaterialListContentView_Layout
        /// <summary>
        /// Clears selection in the action bar and the data store so a reused view model starts with
        /// nothing checked.
        /// </summary>
        public void Destroy()
        {
            ListActionBar.UnselectAllItems();
            var dataStore = Model.ListContent.MaterialListHeader.MaterialListLines;
            if (dataStore.ToggledItems != null)
            {
                // ToArray copies the toggled items first, because DeselectItem changes
                // ToggledItems and enumerating it directly would fail.
                foreach (var item in dataStore.ToggledItems.ToArray())
                {
                    dataStore.DeselectItem(item);
                    item.IsChecked = false;
                }
            }
        }

        /// <summary>
        /// Null when BindingContext is not a MaterialListContentViewModel; Destroy then throws.
        /// </summary>
        private MaterialListContentViewModel Model => BindingContext as MaterialListContentViewModel;
#endif

        private MaterialListContentView ThisPage;
        private Grid mainGrid;
        private SfListView MaterialListView;

        private void InitializeComponent()
        {
            var resources = Application.Current.Resources;
            var rootGrid = new Grid();
            var contentGrid = new Grid();
            var listActionBar = new ListActionBar();
            var materialList = new SfListView();
            var footerGrid = new Grid();
            var mainButtons = new StackLayout();
            var selectionButtons = new StackLayout();
            var busyIndicator = new SfBusyIndicator();

            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("ThisPage", this);
            if (StyleId == null)
                StyleId = "ThisPage";
            nameScope.RegisterName("mainGrid", contentGrid);
            if (contentGrid.StyleId == null)
                contentGrid.StyleId = "mainGrid";
            nameScope.RegisterName("MaterialListView", materialList);
            if (materialList.StyleId == null)
                materialList.StyleId = "MaterialListView";
            ThisPage = this;
            mainGrid = contentGrid;
            MaterialListView = materialList;

            contentGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
            contentGrid.RowSpacing = 0;
            contentGrid.VerticalOptions = LayoutOptions.FillAndExpand;
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            Grid.SetRow(listActionBar, 0);
            listActionBar.SetBinding(ListActionBar.InfoTextProperty, "ListInfo");
            listActionBar.SetBinding(ListActionBar.SearchCommandProperty, "SearchCommand");
            listActionBar.SetBinding(ListActionBar.SearchPlaceholderProperty,
                ((IMarkupExtension<BindingBase>)new LocalizeExtension { Key = "Lbl_EnterSearchText" }).ProvideValue(null));
            listActionBar.SetBinding(ListActionBar.SearchTextProperty, new Binding("SearchText", BindingMode.TwoWay));
            listActionBar.SetBinding(ListActionBar.SelectAllCommandProperty, "SelectAllItemsCommand");
            listActionBar.SelectAllTapped += ListActionBar_SelectAllTapped;
            listActionBar.SetBinding(ListActionBar.SelectionModeProperty, "SelectMode");
            listActionBar.SetBinding(ListActionBar.SortCommandProperty, "SortCommand");
            listActionBar.SetBinding(ListActionBar.IsSortActiveProperty, "IsListSorted");
            listActionBar.SetBinding(ListActionBar.UnselectAllCommandProperty, "UnselectAllItemsCommand");
            listActionBar.UnselectAllTapped += ListActionBar_UnselectAllTapped;
            contentGrid.Children.Add(listActionBar);

            Grid.SetRow(materialList, 1);
            materialList.AllowGroupExpandCollapse = false;
            materialList.AutomationId = "Auto_Viw_MaterialList";
            materialList.SetBinding(SfListView.DataSourceProperty, "ItemsDs");
            materialList.ItemSize = 55;
            materialList.SetBinding(SfListView.ItemsSourceProperty, "Items");
            materialList.SetBinding(SfListView.SelectionChangedCommandProperty, "OnSelectionChangedCommand");
            materialList.SetBinding(SfListView.SelectionModeProperty, "SelectMode");
            materialList.Style = (Style)resources["ListViewStyle"];
            var itemTappedBehavior = new EventToCommandBehavior();
            itemTappedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "ItemTappedCommand");
            itemTappedBehavior.EventArgsConverter = (IValueConverter)resources["SfItemTappedEventArgsConverter"];
            itemTappedBehavior.EventName = "ItemTapped";
            materialList.Behaviors.Add(itemTappedBehavior);
#if MERGED_ALT_MaterialListContentView_Layout
            var itemTemplateLoader = new cu { root = this };
            var itemTemplate = new DataTemplate(itemTemplateLoader.LoadDataTemplate);
            itemTemplateLoader.parentValues = new object[] { itemTemplate, materialList, contentGrid, rootGrid, this };
            materialList.ItemTemplate = itemTemplate;
#endif
            materialList.ItemTemplate = LoadDataTemplate();
            contentGrid.Children.Add(materialList);

            Grid.SetRow(footerGrid, 2);
            footerGrid.Style = (Style)resources["FooterActionBarGridStyle"];
            footerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            footerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            Grid.SetRow(mainButtons, 0);
            mainButtons.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("SelectMode", converter: (IValueConverter)resources["SelectionModeToInvertedVisibilityConverter"]));
            mainButtons.Spacing = 10;
            mainButtons.Style = (Style)resources["FooterButtonStackLayoutStyle"];

            var addButton = new FooterButton();
            addButton.SetBinding(SfButton.CommandProperty, "AddMaterialCommand");
            addButton.IconFontFamily = (OnPlatform<string>)resources["FontMaterial"];
            addButton.SetValue(FooterButton.IconFontImageProperty, "\uE145");
            addButton.SetBinding(FooterButton.IconLabelProperty,
                ((IMarkupExtension<BindingBase>)new LocalizeExtension { Key = "Btn_Add" }).ProvideValue(null));
            mainButtons.Children.Add(addButton);

            var scanButton = new FooterButton();
            scanButton.SetBinding(SfButton.CommandProperty, "ScanCodeCommand");
            scanButton.IconFontFamily = (OnPlatform<string>)resources["FontMaterial"];
            scanButton.SetValue(FooterButton.IconFontImageProperty, "\uF206");
            scanButton.SetBinding(FooterButton.IconLabelProperty,
                ((IMarkupExtension<BindingBase>)new LocalizeExtension { Key = "Btn_ScanQr" }).ProvideValue(null));
            mainButtons.Children.Add(scanButton);

            var confirmAllButton = new FooterButton();
            confirmAllButton.SetBinding(SfButton.CommandProperty, "ConfirmAllCommand");
            confirmAllButton.IconFontFamily = (OnPlatform<string>)resources["FontMaterial"];
            confirmAllButton.SetValue(FooterButton.IconFontImageProperty, "\uE877");
            confirmAllButton.SetBinding(FooterButton.IconLabelProperty,
                ((IMarkupExtension<BindingBase>)new LocalizeExtension { Key = "Btn_ConfirmAllMaterial" }).ProvideValue(null));
            mainButtons.Children.Add(confirmAllButton);
            footerGrid.Children.Add(mainButtons);

            Grid.SetRow(selectionButtons, 1);
            selectionButtons.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("SelectMode", converter: (IValueConverter)resources["SelectionModeToVisibleConverter"]));
            selectionButtons.Style = (Style)resources["FooterButtonStackLayoutStyle"];

            var deleteButton = new FooterButton();
            deleteButton.SetBinding(SfButton.CommandProperty, "DeleteMaterialCommand");
            deleteButton.IconFontFamily = (OnPlatform<string>)resources["FontMaterial"];
            deleteButton.SetValue(FooterButton.IconFontImageProperty, "\uE872");
            deleteButton.SetBinding(FooterButton.IconLabelProperty,
                ((IMarkupExtension<BindingBase>)new LocalizeExtension { Key = "Btn_Delete" }).ProvideValue(null));
            selectionButtons.Children.Add(deleteButton);
            footerGrid.Children.Add(selectionButtons);

            contentGrid.Children.Add(footerGrid);
            rootGrid.Children.Add(contentGrid);

            busyIndicator.Style = (Style)resources["MainBusyIndicatorStyle"];
            rootGrid.Children.Add(busyIndicator);

            Content = rootGrid;
        }
    }
}
