/*
 * Builds the page from its XAML, then gives the tracks layout an item template whose views come
 * from LoadDataTemplate.
 */
using ALTEVO.CALLAREL.Client.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TimeTrackingPage : BaseContentPage
    {
        public TimeTrackingPage()
        {
            InitializeComponent();
            // Runs after InitializeComponent, which assigns TracksLayout; the factory is called
            // once for each item view created.
            BindableLayout.SetItemTemplate(TracksLayout, new DataTemplate(LoadDataTemplate));
        }
    }
}
