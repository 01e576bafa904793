/*
 * Unhooks the unfocus handlers from the start and stop work-time entries when the view is
 * destroyed.
 */
using ALTEVO.CALLAREL.Client.Managers;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Root;

namespace ALTEVO.CALLAREL.Client.Views
{
    public partial class WorkingTimeListContentView : ContentView, IDestructible
    {
        /// <summary>
        /// Called through Prism's IDestructible; removing a handler that is not attached does
        /// nothing, so repeated calls are harmless.
        /// </summary>
        public void Destroy()
        {
            entryStartWorkTime.Unfocused -= EntryStartWorkTime_Unfocused;
            entryStopWorkTime.Unfocused -= EntryStopWorkTime_Unfocused;
        }
    }
}
