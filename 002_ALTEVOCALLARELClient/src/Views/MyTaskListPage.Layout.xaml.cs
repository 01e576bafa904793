/*
 * Builds the task list page in code. It has an action bar bound to the view model's filter, sort,
 * search and reorder members, and a multi-select list whose tap and drag events are forwarded to
 * commands. A floating add button and a busy overlay complete the page. Two card templates are
 * registered as page resources. Both reuse the assistant list's task card with a directions button
 * added.
 */
using ALTEVO.CALLAREL.Client.Localization;
using ALTEVO.CALLAREL.Client.Views.CustomControls;
using Prism.Behaviors;
using Prism.Mvvm;
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using Syncfusion.SfBusyIndicator.XForms;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    public partial class MyTaskListPage : ContentPage, IDestructible
    {
        private MyTaskListPage ThisPage;
        private StackLayout mainStack;
        private SfListView MyTasksListView;

        /// <summary>
        /// Both list views show the task card that the assistant list uses for the same task items,
        /// with a button that opens directions to the task's site.
        /// </summary>
        private sealed class NormalCardItemTemplateLoader
        {
            internal MyTaskListPage Root { get; set; }

            internal object LoadDataTemplate() => Root.AddDirectionsButton((SfBorder)new AssistantListContentView.TaskCardTemplateLoader().LoadDataTemplate());
        }

        private sealed class DetailCardItemTemplateLoader
        {
            internal MyTaskListPage Root { get; set; }

            internal object LoadDataTemplate() => Root.AddDirectionsButton((SfBorder)new AssistantListContentView.TaskCardTemplateLoader().LoadDataTemplate());
        }

        /// <summary>
        /// The card's Content must be a StackLayout or the cast throws. The button is appended
        /// after the card's existing children.
        /// </summary>
        private SfBorder AddDirectionsButton(SfBorder card)
        {
            var directionsButton = new SfButton
            {
                AutomationId = "Auto_Btn_MyTaskOpenDirections",
                HorizontalOptions = LayoutOptions.End,
                Style = (Style)Application.Current.Resources["IconButtonStyle"],
                Text = "\uE52E"
            };
            // The card's own context is the task item, so the command is read from the page's
            // BindingContext. The item itself becomes the parameter.
            directionsButton.SetBinding(SfButton.CommandProperty, new Binding("BindingContext.OpenDirections", source: this));
            directionsButton.SetBinding(SfButton.CommandParameterProperty, new Binding("."));
            ((StackLayout)card.Content).Children.Add(directionsButton);
            return card;
        }

        /// <summary>
        /// SwitchViewCommand binds to the page itself. The busy indicator is added to the grid last
        /// so it draws above the content.
        /// </summary>
        private void InitializeComponent()
        {
            ThisPage = this;

            var normalCardItemTemplate = new DataTemplate(new NormalCardItemTemplateLoader { Root = this }.LoadDataTemplate);
            var detailCardItemTemplate = new DataTemplate(new DetailCardItemTemplateLoader { Root = this }.LoadDataTemplate);
            Resources = new ResourceDictionary
            {
                { "NormalCardItemTemplate", normalCardItemTemplate },
                { "DetailCardItemTemplate", detailCardItemTemplate }
            };

            SetBinding(TitleProperty, ((IMarkupExtension<BindingBase>)new LocalizeExtension { Key = "Hdr_MyTasks" }).ProvideValue(null));
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            ViewModelLocator.SetAutowireViewModel(this, true);

            var rootGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            rootGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "AppBackgroundColor");

            var contentLayout = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            mainStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            AbsoluteLayout.SetLayoutBounds(mainStack, new Rectangle(0, 1, 1, 1));
            AbsoluteLayout.SetLayoutFlags(mainStack, AbsoluteLayoutFlags.All);

            var actionBar = new ListActionBar();
            actionBar.SetBinding(ListActionBar.FilterCommandProperty, "FilterMyTasksCommand");
            actionBar.SetBinding(ListActionBar.InfoTextProperty, "ListInfo");
            actionBar.SetBinding(ListActionBar.IsFilterActiveProperty, "IsListFiltered");
            actionBar.SetBinding(ListActionBar.IsSortActiveProperty, "IsListSorted");
            actionBar.SetBinding(ListActionBar.ReorderingAcceptCommandProperty, "ReorderAcceptCommand");
            actionBar.SetBinding(ListActionBar.ReorderingCloseCommandProperty, "ReorderCloseCommand");
            actionBar.SetBinding(ListActionBar.ReorderingOpenCommandProperty, "ReorderOpenCommand");
            actionBar.SetBinding(ListActionBar.SearchCommandProperty, "SearchCommand");
            actionBar.SetBinding(ListActionBar.SearchPlaceholderProperty, ((IMarkupExtension<BindingBase>)new LocalizeExtension { Key = "Lbl_EnterSearchText" }).ProvideValue(null));
            actionBar.SetBinding(ListActionBar.SearchTextProperty, new Binding("SearchText", BindingMode.TwoWay));
            actionBar.SetBinding(ListActionBar.SortCommandProperty, "SortCommand");
            actionBar.SetBinding(ListActionBar.SwitchViewCommandProperty, new Binding("SwitchViewCommand", source: this));
            mainStack.Children.Add(actionBar);

            MyTasksListView = new SfListView
            {
                Margin = new Thickness(10, 0, 10, 36),
                AllowGroupExpandCollapse = false,
                AutoFitMode = AutoFitMode.Height,
                FocusBorderColor = Color.Transparent,
                FocusBorderThickness = new Thickness(0),
                ItemSpacing = new Thickness(8),
                SelectionBackgroundColor = Color.Transparent,
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            MyTasksListView.SetBinding(SfListView.DataSourceProperty, "ItemsDs");
            MyTasksListView.SetBinding(SfListView.DragStartModeProperty, "DragMode");
            MyTasksListView.SetBinding(SfListView.ItemsSourceProperty, "Items");

            var itemTappedBehavior = new EventToCommandBehavior
            {
                EventArgsConverter = (IValueConverter)Application.Current.Resources["SfItemTappedEventArgsConverter"],
                EventName = "ItemTapped"
            };
            itemTappedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "ItemTappedCommand");
            MyTasksListView.Behaviors.Add(itemTappedBehavior);

            var itemDraggingBehavior = new EventToCommandBehavior
            {
                EventArgsConverter = (IValueConverter)Application.Current.Resources["EventArgsConverter"],
                EventName = "ItemDragging"
            };
            itemDraggingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "ItemDraggingCommand");
            MyTasksListView.Behaviors.Add(itemDraggingBehavior);

            mainStack.Children.Add(MyTasksListView);
            contentLayout.Children.Add(mainStack);

            var addUnplannedTaskButton = new SfButton
            {
                AutomationId = "Auto_Btn_AddUnplannedTask",
                Style = (Style)Application.Current.Resources["FloatActionButtonStyle"]
            };
            AbsoluteLayout.SetLayoutBounds(addUnplannedTaskButton, new Rectangle(0.5, 1, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(addUnplannedTaskButton, AbsoluteLayoutFlags.PositionProportional);
            addUnplannedTaskButton.SetBinding(SfButton.CommandProperty, "CreateUnplannedTaskCommand");
            addUnplannedTaskButton.SetBinding(VisualElement.IsVisibleProperty, "IsEnabledUnplannedTaskAction");
            addUnplannedTaskButton.SetBinding(SfBorder.HasShadowProperty, "IsEnabledUnplannedTaskAction");
            contentLayout.Children.Add(addUnplannedTaskButton);

            rootGrid.Children.Add(contentLayout);

            var busyIndicator = new SfBusyIndicator
            {
                InputTransparent = false,
                Style = (Style)Application.Current.Resources["MainBusyIndicatorStyle"]
            };
            rootGrid.Children.Add(busyIndicator);

            Content = rootGrid;
        }
    }
}
