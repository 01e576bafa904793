using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using System.Linq;
using Newtonsoft.Json;
using ALTEVO.Server.Data.Models;
using ALTEVO.CALLAREL.Client.CommonControls.SerializableBindingContext;


namespace ALTEVO.CALLAREL.Client.Views
{
#if DEV
    [XamlCompilation(XamlCompilationOptions.Skip)]
#else
    [XamlCompilation(XamlCompilationOptions.Compile)]
#endif

    public partial class VacationFilterPage : ContentPage
    {
        // Constructors
        public VacationFilterPage(string model, string isFromMainPage)
        {
            InitializeComponent();
            //deserilize the model and set data
            var vModel = JsonConvert.DeserializeObject<VacationFilterModel>(model);
            RootResources.BindingContext = new SerializableBindingContext(vModel);


            if (isFromMainPage == "FilterPage")
            {
                btnApply.Text = this.Resources.GetTranslatedStringValue("ApplyBtn");
                mainGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                var btnCancel = new Button()
                {
                    BackgroundColor = Color.Crimson,
                    CornerRadius = 8,
                    TextColor = Color.White,
                    Text = this.Resources.GetTranslatedStringValue("CancelBtn"),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                btnCancel.Clicked += CloseBtn_Clicked;
                mainGrid.Children.Add(btnCancel, 1, 1);
            }
        }


        protected async Task CloseFlow()
        {
            await Navigation.PopModalAsync();
        }

        protected void LoadFilter()
        {
            var vModel =
                (
                    this.RootResources?.BindingContext as SerializableBindingContext
                )?.DeserializeModel<VacationFilterModel>();
            string modelValue = JsonConvert.SerializeObject(vModel);
            Entity result = new Entity()
            {
                EntityId = modelValue,
                EntityType = "VACATION"
            };
            MessagingService.Current.SendMessage<Entity>(MessageKeys.EntitySelected, result);
        }

        // Event handler
        protected async void ApplyBtn_Clicked(object sender, System.EventArgs e)
        {
            LoadFilter();
            await CloseFlow();
        }

        protected async void CloseBtn_Clicked(object sender, System.EventArgs e)
        {
            await CloseFlow();
        }
    }
}
