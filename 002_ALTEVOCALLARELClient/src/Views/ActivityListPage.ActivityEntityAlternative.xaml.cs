using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    /// <summary>
    /// Pagina per l'elenco delle attività.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActivityListPage : ContentPage, IDestructible
    {
        /// <summary>
        /// Costruttore della pagina.
        /// </summary>
        public ActivityListPage()
        {
            // Builds the XAML-compiled layout, which must exist before the page is shown.
            InitializeComponent();
        }

        /// <summary>
        /// Funzione eseguita quando la pagina viene distrutta.
        /// </summary>
        public void Destroy()
        {
            ((Client.ViewModels.ActivityListViewModel)BindingContext).Destroy();
        }

        /// <summary>
        /// Aggiunge una nuova attività.
        /// </summary>
        private void AddActivity(object sender, System.EventArgs e)
        {
            // The command runs only while IsSaved is false, and each call passes a new empty
            // ActivityEntity. The cast assumes BindingContext is an ActivityListViewModel. Any
            // other type throws InvalidCastException, and a null context throws
            // NullReferenceException.
            if (!((Client.ViewModels.ActivityListViewModel)BindingContext).IsSaved)
            {
                ((Client.ViewModels.ActivityListViewModel)BindingContext).AddActivityCommand.Execute(new Domain.Entities.Common.ActivityEntity());
            }
        }
    }
}
