/*
 * Code-behind for a material edit page that reacts to a Prism DataLoadedEvent and forwards UI
 * events to the MaterialEditViewModel held in BindingContext. The constructor subscribes the
 * layout handler to the event, and Destroy removes that subscription using the stored token.
 * Serial number text changes trigger a volume update, and Continue passes the selected material on
 * with its serial number filled in. The hardware back button closes and detaches any open
 * drop-down, then runs the view model's back command.
 */
using Prism.Events;
using Syncfusion.XForms.ComboBox;
using System;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SelectionChangedEventArgs = Syncfusion.XForms.ComboBox.SelectionChangedEventArgs;


namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MaterialEditPage : BaseBackNavigationPage
    {
        private readonly PubSubEvent _dataLoadedEvent;
        private readonly SubscriptionToken _dataLoadedToken;

        public MaterialEditPage(IEventAggregator eventAggregator)
        {
            InitializeComponent();

            _dataLoadedEvent = eventAggregator.GetEvent<DataLoadedEvent>();
            // The token is kept so that Destroy can remove this exact subscription later.
            _dataLoadedToken = _dataLoadedEvent.Subscribe(_LayoutView);
        }
        private void _LayoutView()
        {
            // Only the UWP platform gets this handling; on other platforms the event has no effect
            // here.
            if (Device.RuntimePlatform == "UWP")
            {
                if (BindingContext is MaterialEditViewModel viewModel)
                {
                    // In edit mode the content is laid out again one unit narrower at the same
                    // height; otherwise focus moves to the material combo box.
                    if (viewModel.IsEditMode)
                    {
                        Content.Layout(new Rectangle(0, 0, Content.Width-1, Content.Height));
                 
                    }
                    else
                    {
                        ComboBoxMaterial.Focus();
                    }
                }
            }
        }
        
        private void SerialNumberEntry_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (BindingContext is MaterialEditViewModel viewModel)
            {
                viewModel.UpdateVolume();
            }
        }

        private async void ContinueButton_OnClicked(object sender, EventArgs e)
        {
            // If either the view model or a ConfigurationMaterial selection is missing, the click
            // does nothing.
            if (BindingContext is MaterialEditViewModel viewModel && ComboBoxMaterial.SelectedItem is ConfigurationMaterial material )
            {
                // A picked serial number wins; when nothing is picked, the text typed into the
                // combo box is used instead.
                material.SerialNumber = (string)ComboBoxSerialNumber.SelectedItem ?? ComboBoxSerialNumber.Text;
                await viewModel.AddNewMaterialContinue(material);
            }
        }
        
        public void Destroy()
        {
            _dataLoadedEvent.Unsubscribe(_dataLoadedToken);
        }

        protected override bool OnBackButtonPressed()
        {
            // Each open drop-down is closed, unfocused, emptied and removed from its stack layout,
            // while closed ones stay in place. Any exception here is swallowed, so the back
            // handling below still runs.
            try
            {
                if (ComboBoxMaterial.IsDropDownOpen)
                {
                    ComboBoxMaterial.IsDropDownOpen = false;
                    ComboBoxMaterial.Unfocus();
                    ComboBoxMaterial.DataSource = null;
                    StackLayoutMaterials.Children.Remove(ComboBoxMaterial);
                }

                if (ComboBoxWarehouseAdd.IsDropDownOpen)
                {
                    ComboBoxWarehouseAdd.IsDropDownOpen = false;
                    ComboBoxWarehouseAdd.Unfocus();
                    ComboBoxWarehouseAdd.DataSource = null;
                    StackLayoutWarehouse.Children.Remove(ComboBoxWarehouseAdd);
                }

                if (ComboBoxBatchNumberAdd.IsDropDownOpen)
                {
                    ComboBoxBatchNumberAdd.IsDropDownOpen = false;
                    ComboBoxBatchNumberAdd.Unfocus();
                    ComboBoxBatchNumberAdd.DataSource = null;
                    StackLayoutBatches.Children.Remove(ComboBoxBatchNumberAdd);
                }

                if (ComboBoxSerialNumber.IsDropDownOpen)
                {
                    ComboBoxSerialNumber.IsDropDownOpen = false;
                    ComboBoxSerialNumber.Unfocus();
                    ComboBoxSerialNumber.DataSource = null;
                    StackLayoutSerials.Children.Remove(ComboBoxSerialNumber);
                }
            }
            catch (Exception)
            {

            }

            // The back command runs only when NeedOverrideSoftBackButton is set and the command
            // can execute.
            if (BindingContext is MaterialEditViewModel viewModel && NeedOverrideSoftBackButton)
            {
                if (viewModel.GoBackCommand.CanExecute())
                {
                    viewModel.GoBackCommand.Execute();
                }
            }

            // Returning true always suppresses the platform's default back navigation.
            return true;
        }

        private void ComboBoxWarehouse_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Changing the warehouse, like changing the batch below, clears any chosen serial
            // number.
            ComboBoxSerialNumber.SelectedItem = null;
        }

        private void ComboBoxBatchNumber_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBoxSerialNumber.SelectedItem = null;
        }
    }
}
