/*
 * Code-behind for a page with a Syncfusion list view: the action-bar handlers select or clear all
 * rows depending on the list's selection mode, and Destroy, called by Prism when the page is torn
 * down, detaches the list's data.
 */
using System;
using System.Collections.Generic;

using Syncfusion.ListView.XForms;

using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ExpenseListPage : Xamarin.Forms.ContentPage, Prism.Navigation.IDestructible
	{
		public ExpenseListPage()
		{
			InitializeComponent();
		}

		void ListActionBar_SelectAllTapped(System.Object sender, System.EventArgs e)
		{
			// Select-all runs only in Multiple mode; in other modes the tap does nothing.
			if(this.ExpenseListView.SelectionMode == SelectionMode.Multiple)
			{
				this.ExpenseListView.SelectAll();
			}
		}

		void ListActionBar_UnselectAllTapped(System.Object sender, System.EventArgs e)
		{
			// Clearing runs in any mode except None.
			if(this.ExpenseListView.SelectionMode != SelectionMode.None)
			{
				this.ExpenseListView.SelectedItems.Clear();
			}
		}

		public void Destroy()
		{
			// iOS also empties the data source items, drops the binding context and removes the
			// list from mainGrid, swallowing any exception; other platforms only null the sources.
			if (Xamarin.Forms.Device.RuntimePlatform == "iOS")
			{
				try
				{
					if(this.ExpenseListView != null)
					{
						this.ExpenseListView.DataSource.Items.Clear();
						this.ExpenseListView.ItemsSource = null;
					}
					this.BindingContext = null;
					this.mainGrid.Children.Remove(this.ExpenseListView);
				}
				catch (Exception)
				{
				}
			}
			else
			{
				this.ExpenseListView.DataSource = null;
				this.ExpenseListView.ItemsSource = null;
			}
		}
	}
}
