using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ALTEVO.CALLAREL.Client.ViewModels;
using Syncfusion.ListView.XForms;
using Prism.Navigation;
using SelectionMode = Syncfusion.ListView.XForms.SelectionMode;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActivityAttachmentListPage : ContentPage, IDestructible
    {

        public ActivityAttachmentListPage()
        {
            InitializeComponent();

        }


        private void ListActionBar_SelectAllTapped(object sender, System.EventArgs e)
        {
            // Select-all only applies when the list allows multiple selection; in other modes the
            // tap does nothing.
            if (ActivityAttachmentListView.SelectionMode == SelectionMode.Multiple)
            {
                ActivityAttachmentListView.SelectAll();

            }

        }

        private void ListActionBar_UnselectAllTapped(object sender, System.EventArgs e)
        {

            // Clearing is skipped in SingleDeselect mode, where the list itself handles
            // deselecting.
            if (ActivityAttachmentListView.SelectionMode != SelectionMode.SingleDeselect)
            {

                ActivityAttachmentListView.SelectedItems.Clear();

            }

        }

        public void Destroy()
        {
            //Pour cette vue, on a des gèles sur IOS à l'ouverture du menu principal ou de la page des documents joints
            //Après de (long) tests, il apparait que le vidage des éléments de la vue suffit à régler le problème.
            //Curieusement, il semble que le vidage des éléments passe par la redéfinition de Items ou de Itemsource.
            //La redéfinition de Datasource n'est pas efficace. Curieux aussi qu'avec le recablage
            //sur une ObservableCollectin, tout redevienne normal, la liste mise à vide se remplit correctement.

            if (Device.RuntimePlatform == Device.iOS )
            {
                // On iOS, emptying the list's items is what prevents freezes when reopening the
                // main menu or this page; clearing Items or ItemsSource works, replacing
                // DataSource does not. Any exception here is swallowed so page teardown always
                // completes.
                try
                {
                    if (ActivityAttachmentListView != null)
                    {
                        ActivityAttachmentListView.DataSource.Items.Clear();
                        ActivityAttachmentListView.ItemsSource = null;
                    }
                    BindingContext = null;
                    // Detaching the list from the grid after dropping the binding context keeps it
                    // from being refreshed by later binding updates.
                    mainGrid.Children.Remove(ActivityAttachmentListView);
                }
                catch { }
            }
            else
            {
                //═════ Ancienne version sans modif spécifique pour IOS ══════
                ActivityAttachmentListView.DataSource = null;
                // On other platforms, both sources are set to null.
                ActivityAttachmentListView.ItemsSource = null;
            }
        }
    }

}
