/*
 * Builds the assistant task page in code. An action bar sits in the top row and a multi-select
 * list view fills the bottom row, with commands and data bound to the view model. A template
 * selector picks each group header, and a busy indicator is laid over the whole grid.
 */
using ALTEVO.CALLAREL.Client.Converters;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Localization;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.ViewModels;
using ALTEVO.CALLAREL.Client.Views.CustomControls;
using Prism.Behaviors;
using Prism.Common;
using Prism.Mvvm;
using Prism.Navigation;
using Syncfusion.DataSource;
using Syncfusion.SfBusyIndicator.XForms;
using Syncfusion.ListView.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    public partial class AssistantTaskListPage : ContentPage, IDestructible
    {
        private AssistantTaskListPage ThisPage;
        private Grid mainGrid;
        private SfListView AssistantTasksListView;

        private void InitializeComponent()
        {
            var employeeGroupHeaderTemplate = new DataTemplate(this.LoadEmployeeGroupHeaderTemplate);
            var orderItemNameGroupHeaderTemplate = new DataTemplate(this.LoadOrderItemNameGroupHeaderTemplate);
            var groupTemplateSelector = new AssistantTasksGroupHeaderTemplateSelector
            {
                EmployeeNameHeaderTemplate = employeeGroupHeaderTemplate,
                OrderItemNameHeaderTemplate = orderItemNameGroupHeaderTemplate
            };

            var resources = new ResourceDictionary();
            resources.Add("AssistantTasksListGroupConverter", new AssistantTasksListGroupConverter());
            resources.Add("EmployeeGroupHeaderTemplate", employeeGroupHeaderTemplate);
            resources.Add("OrderItemNameGroupHeaderTemplate", orderItemNameGroupHeaderTemplate);
            resources.Add("AssistantTasksGroupTemplateSelector", groupTemplateSelector);

            this.ThisPage = this;
            this.Resources = resources;
            this.SetBinding(TitleProperty, Localize("Hdr_AssistantTasks"));
            this.SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            this.SetValue(ViewModelLocator.AutowireViewModelProperty, true);

            var rootGrid = new Grid();
            rootGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "AppBackgroundColor");

            this.mainGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0d,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            this.mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            this.mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var actionBar = new ListActionBar();
            Grid.SetRow(actionBar, 0);
            actionBar.SetBinding(ListActionBar.FilterCommandProperty, new Binding("FilterAssitantTasksCommand"));
            actionBar.SetBinding(ListActionBar.InfoTextProperty, new Binding("ListInfo"));
            actionBar.SetBinding(ListActionBar.IsFilterActiveProperty, new Binding("IsListFiltered"));
            actionBar.SetBinding(ListActionBar.IsSortActiveProperty, new Binding("IsListSorted"));
            actionBar.SetBinding(ListActionBar.SearchCommandProperty, new Binding("SearchCommand"));
            actionBar.SetBinding(ListActionBar.SearchPlaceholderProperty, Localize("Lbl_EnterSearchText"));
            actionBar.SetBinding(ListActionBar.SearchTextProperty, new Binding("SearchText", BindingMode.TwoWay));
            actionBar.SetBinding(ListActionBar.SortCommandProperty, new Binding("SortCommand"));
            actionBar.SetBinding(ListActionBar.SwitchGroupingCommandProperty, new Binding("SwitchGroupCommand"));
            this.mainGrid.Children.Add(actionBar);

            this.AssistantTasksListView = new SfListView
            {
                Margin = new Thickness(10d, 0d, 10d, 36d),
                AllowGroupExpandCollapse = true,
                AutoFitMode = AutoFitMode.Height,
                FocusBorderColor = Color.Transparent,
                FocusBorderThickness = new Thickness(0d),
                GroupHeaderSize = 48d,
                GroupHeaderTemplate = groupTemplateSelector,
                ItemSpacing = new Thickness(8d),
                SelectionBackgroundColor = Color.Transparent,
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(this.AssistantTasksListView, 1);
            this.AssistantTasksListView.SetBinding(SfListView.DataSourceProperty, new Binding("ItemsDs"));
            this.AssistantTasksListView.SetBinding(SfListView.DragStartModeProperty, new Binding("DragMode"));
            this.AssistantTasksListView.SetBinding(SfListView.ItemsSourceProperty, new Binding("Items"));

            var itemTappedBehavior = new EventToCommandBehavior
            {
                EventArgsConverter = (IValueConverter)FindApplicationResource("SfItemTappedEventArgsConverter"),
                EventName = "ItemTapped"
            };
            itemTappedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("ItemTappedCommand"));
            this.AssistantTasksListView.Behaviors.Add(itemTappedBehavior);

            var itemDraggingBehavior = new EventToCommandBehavior
            {
                EventArgsConverter = (IValueConverter)FindApplicationResource("EventArgsConverter"),
                EventName = "ItemDragging"
            };
            itemDraggingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("ItemDraggingCommand"));
            this.AssistantTasksListView.Behaviors.Add(itemDraggingBehavior);

            this.AssistantTasksListView.ItemTemplate = new DataTemplate(this.LoadAssistantTaskItemTemplate);
            this.mainGrid.Children.Add(this.AssistantTasksListView);
            rootGrid.Children.Add(this.mainGrid);

            var busyIndicator = new SfBusyIndicator
            {
                InputTransparent = false,
                Style = (Style)FindApplicationResource("MainBusyIndicatorStyle")
            };
            rootGrid.Children.Add(busyIndicator);

            this.Content = rootGrid;
        }

        private static BindingBase Localize(string key)
        {
            // LocalizeExtension is used outside XAML here, so ProvideValue receives null instead
            // of a service provider.
            return ((IMarkupExtension<BindingBase>)new LocalizeExtension { Key = key }).ProvideValue(null);
        }

        private static object FindApplicationResource(string key)
        {
            return Application.Current.Resources[key];
        }
    }
}
