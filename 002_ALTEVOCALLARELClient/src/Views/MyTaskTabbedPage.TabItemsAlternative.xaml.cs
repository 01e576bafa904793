/*
 * Fills a Syncfusion tab view with two tabs, the task list and then the contextual task list, with
 * headers looked up through the localization service.
 */
using ALTEVO.CALLAREL.Client.Utils.Services.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyTaskTabbedPage : ContentPage
    {
        public MyTaskTabbedPage()
        {
            // Must run first, because it creates MyTaskTabView from the XAML that the next lines
            // fill.
            InitializeComponent();
            // Tabs show in the order they are added.
            MyTaskTabView.Items.Add(new Syncfusion.XForms.TabView.TabItem { Header = LocalizationService.Get("MyTasksTab_Title_Tasks"), Content = new MyTasks.MyTasksPage() });
            MyTaskTabView.Items.Add(new Syncfusion.XForms.TabView.TabItem { Header = LocalizationService.Get("MyTasksTab_Title_Context"), Content = new MyTasks.ContextualTasks.ContextualTasksPage() });
        }
    }
}
