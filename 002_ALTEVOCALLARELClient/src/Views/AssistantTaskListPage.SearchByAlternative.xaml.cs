/*
 * Reacts to a change of search criterion on the assistant task list page: it awaits the view
 * model's search update, then clears the list selection and sets RecordCount from taskList, while
 * a flag drops overlapping changes.
 */
using ALTEVO.CALLAREL.Client.Controls.HtmlWebviewControl;
using ALTEVO.CALLAREL.Client.Model;
using ALTEVO.CALLAREL.Client.Services.Base;
using ALTEVO.CALLAREL.Client.Services.Download_Log;
using ALTEVO.CALLAREL.Client.Services.Html_Template;
using ALTEVO.CALLAREL.Client.Services.Workflow_Instance_History;
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AssistantTaskListPage : ContentPage, IDestructible
    {
        #region Fields
        /// <summary>
        /// Set during a search change so that selection events arriving during the await are
        /// ignored instead of starting a second search.
        /// </summary>
        private bool isBusy;
        #endregion

        #region Constructor
        public AssistantTaskListPage()
        {
            InitializeComponent();
            isBusy = false;
        }
        #endregion

        #region Events
        protected override void OnAppearing()
        {
            base.OnAppearing();
            AssistantTasksListView.RefreshView();
        }

        private async void OnSearchByChanged(object sender, SelectionChangedEventArgs e)
        {
            if (isBusy)
                return;

            isBusy = true;
            await ViewModel.SearchBy_Changed();
            // Runs after the await so that the selection reset and the count reflect the updated
            // results.
            RefreshView();
            isBusy = false;
        }
        #endregion

        #region Private Methods
        private void RefreshView()
        {
            AssistantTasksListView.SelectedItem = null;
            // With three tasks RecordCount becomes 3, and with none it becomes 0.
            if (taskList.Any())
            {
                RecordCount = taskList.Count();
            }
            else
            {
                RecordCount = 0;
            }
        }
        #endregion
    }
}
