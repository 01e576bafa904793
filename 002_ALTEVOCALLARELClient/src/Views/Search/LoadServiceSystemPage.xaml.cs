/*
 * Search page for loading a service system that clears the location combo box's selection when the
 * box reports an empty value.
 */
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Views.Search
{
    public partial class LoadServiceSystemPage : ContentPage
    {
        public LoadServiceSystemPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Any other reported value leaves the selection as it is.
        /// </summary>
        private void AutoCompleteLocations_OnSelectionChanged(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            var customCombobox = (CustomControls.CustomComboBox) sender;

            if (e.Value == (object)"")
            {
                customCombobox.SelectedItem = null;
            }
        }
    }
}
