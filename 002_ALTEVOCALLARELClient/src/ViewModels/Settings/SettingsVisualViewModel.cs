/*
 * Settings page for the visual theme and for the visual sub-entries handed over through navigation
 * parameters.
 */
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.Styles;
using Prism.Commands;
using Prism.Navigation;
using System.Linq;

namespace ALTEVO.CALLAREL.Client.ViewModels.Settings
{
    public class SettingsVisualViewModel : BaseSettingsViewModel
    {
        Theme _selectedTheme;

        public SettingsVisualViewModel(BaseServices baseServices) : base(baseServices, baseServices.BasicAppSettings)
        {
        }

        public Theme SelectedTheme
        {
            // Reads the theme from StyleHelper rather than the field, so the getter reflects the
            // active choice.
            get => StyleHelper.GetThemeChoosedByUser();
            // The field only detects a change. When SetProperty sees a new value, it applies that
            // value through StyleHelper.SetTheme.
            set => SetProperty(ref _selectedTheme, value, () => StyleHelper.SetTheme(value));
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            var settingItems = NavigationService.GetParameterValue<System.Collections.Generic.List<Models.Settings.SettingDisplayGroup<Interfaces.Settings.ISettingDisplayItem>>>(parameters);
            if (settingItems != null)
            {
                // Items are taken only if at least one is visible. Otherwise, or when no list was
                // passed, SettingItems and HasSettingItems stay as they were.
                if (settingItems.Any(t => t.Value.IsVisible))
                {
                    SettingItems.Reset(settingItems.Where(t => t.Value.IsVisible));
                    HasSettingItems = SettingItems.Any();
                }
            }
        }
    }
}
