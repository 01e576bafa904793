/*
 * Builds a coworker screen in code. It holds a grouped, multi-select list bound to the view
 * model's Items and ItemsDs, with group headers picked by a template selector. Below the list sit
 * footer buttons bound to sync and merge commands, and a busy indicator shares the root grid on
 * top.
 */
using ALTEVO.CALLAREL.Client.Converters;
using ALTEVO.CALLAREL.Client.Localization;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.ViewModel;
using ALTEVO.CALLAREL.Client.Views.CustomControls;
using DryIoc;
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using Syncfusion.SfBusyIndicator.XForms;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CoworkerListContentView : ContentView, IDestructible
    {
        private Grid mainGrid;
        private SfListView CoworkerListView;

        private ScrollToItemBehavior _scrollToItemBehavior => ((CoworkersViewModel)BindingContext)?.ScrollToItemBehavior;

        public CoworkerListContentView()
        {
            InitializeComponent();

            // Attach runs only if BindingContext already holds a view model with a behavior;
            // otherwise the null-conditional skips it.
            _scrollToItemBehavior?.Attach(CoworkerListView);
        }

        public void Destroy() { }

        public void ListView_QueryItemSize(object sender, QueryItemSizeEventArgs e)
        {
            if (e.DataPoint != null)
            {
                // Items with a data point get a fixed height of 225; items without one keep their
                // computed size.
                e.ItemHeight = 225;
            }
        }

        /// <summary>
        /// Creates the list before the constructor's Attach call, which needs CoworkerListView set.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ResourceDictionary();
            Resources = resources;
            resources.Add("GroupResultToIsSelectedConverter", new CoworkerGroupToIsSelectedConverter());
            resources.Add("CoworkerResourceGroupConverter", new CoworkerResourceGroupConverter());

            var resourceAllocationHeaderTemplate = new DataTemplate(LoadResourceAllocationHeaderTemplate);
            resources.Add("ResourceAllocationHeaderTemplate", resourceAllocationHeaderTemplate);

            var employeeHeaderTemplate = new DataTemplate(LoadEmployeeHeaderTemplate);
            resources.Add("EmployeeHeaderTemplate", employeeHeaderTemplate);

            var groupHeaderTemplateSelector = new CoworkerGroupHeaderTemplateSelector
            {
                EmployeeTemplate = employeeHeaderTemplate,
                ResourceTemplate = resourceAllocationHeaderTemplate
            };
            resources.Add("CoworkerGroupHeaderTemplateSelector", groupHeaderTemplateSelector);

            var coworkerItemTemplate = new DataTemplate(LoadCoworkerItemTemplate);
            resources.Add("CoworkerItemTemplate", coworkerItemTemplate);

            mainGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0d,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            CoworkerListView = new SfListView
            {
                AllowGroupExpandCollapse = true,
                AutoFitMode = AutoFitMode.DynamicHeight,
                GroupHeaderSize = 48d,
                GroupHeaderTemplate = groupHeaderTemplateSelector,
                ItemSpacing = new Thickness(0d),
                ItemTemplate = coworkerItemTemplate,
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple
            };
            CoworkerListView.StyleId = "CoworkerListView";
            Grid.SetRow(CoworkerListView, 0);
            CoworkerListView.SetValue(Layout.PaddingProperty, new Thickness(0d));
            CoworkerListView.SetBinding(SfListView.DataSourceProperty, new Binding("ItemsDs"));
            CoworkerListView.SetBinding(SfListView.ItemsSourceProperty, new Binding("Items"));
            CoworkerListView.QueryItemSize += ListView_QueryItemSize;
            mainGrid.Children.Add(CoworkerListView);

            var footerGrid = new Grid
            {
                Style = (Style)Application.Current.Resources["FooterActionBarGridStyle"]
            };
            Grid.SetRow(footerGrid, 1);
            footerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var footerButtons = new StackLayout
            {
                Spacing = 10d,
                Style = (Style)Application.Current.Resources["FooterButtonStackLayoutStyle"]
            };
            Grid.SetRow(footerButtons, 0);

            var syncButton = new FooterButton
            {
                AutomationId = "Auto_Btn_CoworkersSync",
                IconFontFamily = (string)Application.Current.Resources["FontMaterial"]
            };
            syncButton.SetBinding(SfButton.CommandProperty, new Binding("SyncCoworkersCommand"));
            syncButton.SetValue(FooterButton.IconFontImageProperty, "\uE627");
            syncButton.SetBinding(FooterButton.IconLabelProperty,
                ((IMarkupExtension<BindingBase>)new LocalizeExtension { Key = "Btn_Synchronize" }).ProvideValue(null));
            footerButtons.Children.Add(syncButton);

            var mergeButton = new FooterButton
            {
                AutomationId = "Auto_Btn_CoworkerProtocolMerge",
                IconFontFamily = (string)Application.Current.Resources["FontMaterial"]
            };
            mergeButton.SetBinding(SfButton.CommandProperty, new Binding("MergeProtocolsCommand"));
            mergeButton.SetValue(FooterButton.IconFontImageProperty, "\uE252");
            mergeButton.SetBinding(FooterButton.IconLabelProperty,
                ((IMarkupExtension<BindingBase>)new LocalizeExtension { Key = "Btn_ProtocolMerge" }).ProvideValue(null));
            footerButtons.Children.Add(mergeButton);

            footerGrid.Children.Add(footerButtons);
            mainGrid.Children.Add(footerGrid);
            mainGrid.StyleId = "mainGrid";

            var rootGrid = new Grid();
            rootGrid.Children.Add(mainGrid);

            var busyIndicator = new SfBusyIndicator
            {
                Style = (Style)Application.Current.Resources["MainBusyIndicatorStyle"]
            };
            rootGrid.Children.Add(busyIndicator);

            Content = rootGrid;
        }
    }
}
