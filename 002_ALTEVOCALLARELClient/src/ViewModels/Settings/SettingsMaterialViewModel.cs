/*
 * Exposes the show-empty-batches material setting, reading it from the settings object given to
 * the base and writing changes back to it. The backing field is re-seeded each time the page is
 * navigated to, so SetProperty compares against the current stored value.
 */
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Services;
using Prism.Navigation;
using Xamarin.Essentials;

namespace ALTEVO.CALLAREL.Client.ViewModels.Settings
{
    public class SettingsMaterialViewModel:BaseSettingsViewModel
    {
        #region Fields

        private bool _canShowEmptyBatches;

        #endregion

        #region Services

        /// <summary>
        /// Casts the base settings back to IMaterialSettings; the constructor hands
        /// materialSettings to the base for this reason.
        /// </summary>
        private IMaterialSettings MaterialSettings => (IMaterialSettings)AppSettings;

        #endregion

        #region Ctors

        public SettingsMaterialViewModel(BaseServices baseServices, IMaterialSettings materialSettings) : base(baseServices, materialSettings)
        {     
        }


        #endregion

        #region Properties

        public bool CanShowEmptyBatches
        {
            get { return MaterialSettings.CanShowEmptyBatches; }
            set { SetProperty(ref _canShowEmptyBatches, value, () => { MaterialSettings.CanShowEmptyBatches = value; }); }
        }
        #endregion

        #region Private methods
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            // Assigning through the setter syncs the field; if the field differs, the same value
            // is written back to the settings.
            CanShowEmptyBatches = MaterialSettings.CanShowEmptyBatches;
        }
        #endregion
    }
}
