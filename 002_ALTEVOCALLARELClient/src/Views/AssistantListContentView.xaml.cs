/*
 * A content view whose XAML-declared list gets its item template assigned in code once the layout
 * is built.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.ListView.XForms;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class AssistantListContentView : ContentView
    {
        public AssistantListContentView()
        {
            InitializeComponent();
            // This must follow InitializeComponent, which creates AssistantListView; the
            // DataTemplate calls LoadDataTemplate to build each item's content.
            AssistantListView.ItemTemplate = new DataTemplate(new TaskCardTemplateLoader().LoadDataTemplate);
        }
    }
}
