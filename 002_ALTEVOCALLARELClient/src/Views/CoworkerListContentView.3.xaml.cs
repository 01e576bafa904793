using ALTEVO.CALLAREL.Client.ViewModels;
using Microsoft.AppCenter.Crashes;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CoworkerListContentView : ContentView, IDestructible
    {
        /// <summary>
        /// The checkbox sits inside the button, so taps reach the button. This handler flips the
        /// box locally, while the bound SelectGroupCommand updates the group's selection.
        /// </summary>
        private void GroupHeaderCheckBoxButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (sender is Syncfusion.XForms.Buttons.SfButton button
                    && button.Content is Syncfusion.XForms.Buttons.SfCheckBox checkBox)
                {
                    // IsChecked is bound OneWay, so this toggle is never written back to the
                    // group.
                    checkBox.IsChecked = !checkBox.IsChecked;
                }
            }
            catch (Exception ex)
            {
                // The key names the handler, so App Center reports show where the error came from.
                var properties = new Dictionary<string, string> { { "CoworkerListContentView_GroupHeaderCheckBoxButton_Clicked", ex.ToString() } };
                Crashes.TrackError(ex, properties);
            }
        }
    }
}
