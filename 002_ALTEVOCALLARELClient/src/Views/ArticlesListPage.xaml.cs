/*
 * Code-behind for a XAML page: action bar handlers select or clear the Syncfusion list's rows, and
 * Prism's Destroy detaches the list's data, on iOS also dropping the binding context and removing
 * the list from its grid while swallowing any exception.
 */
using Syncfusion.ListView.XForms;
using SelectionMode = Syncfusion.ListView.XForms.SelectionMode;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ArticlesListPage : ContentPage, Prism.Navigation.IDestructible
	{
		public ArticlesListPage()
		{
			InitializeComponent();
		}

		private void ListActionBar_SelectAllTapped(object sender, System.EventArgs e)
		{
			// Select all runs only in Multiple mode; other modes ignore the tap.
			if(ArticlesListView.SelectionMode == SelectionMode.Multiple)
			{
				ArticlesListView.SelectAll();
			}
		}

		private void ListActionBar_UnselectAllTapped(object sender, System.EventArgs e)
		{
			if(ArticlesListView.SelectionMode != SelectionMode.None)
			{
				ArticlesListView.SelectedItems.Clear();
			}
		}

		public void Destroy()
		{
			if(Device.RuntimePlatform == Device.iOS)
			{
				try
				{
					if(ArticlesListView != null)
					{
						ArticlesListView.DataSource.Items.Clear();
						ArticlesListView.ItemsSource = null;
					}
					BindingContext = null;

					mainGrid.Children.Remove(ArticlesListView);

				}
				catch { }
			}
			else
			{
				// Other platforms clear only the two sources.
				ArticlesListView.DataSource = null;
				ArticlesListView.ItemsSource = null;
			}
		}
	}
}
