/*
 * Builds the main settings menu and offers a reset of all settings to their defaults. Each menu
 * entry is a SettingDisplayGroup holding a display item with localized title and subtitle, icon,
 * colour, target page and order, and some groups carry child groups. Entry visibility comes from
 * the feature ids in the environment's license, read in the constructor, and from the calendar
 * service's enabled flag. The tree is rebuilt on every navigation to the page and pushed into the
 * inherited SettingItems collection. RestoreDefaultsCommand confirms with the user, marks the page
 * busy and hands the reset to the environment service.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Calendar;
using static ALTEVO.CALLAREL.Client.Interfaces.Features;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models.Settings;
using ALTEVO.CALLAREL.Client.Navigation;
using ALTEVO.CALLAREL.Client.Services;
using DryIoc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Services;
using Xamarin.Forms;
using Prism.Navigation;

namespace ALTEVO.CALLAREL.Client.ViewModels.Settings
{
    /// <summary>
    /// SettingItems, the dialogs, the busy helpers, Logger and Localizer used below all come from
    /// the base view models.
    /// </summary>
    public class SettingsViewModel : BaseSettingsViewModel
    {
        /// <summary>
        /// Feature ids from the current environment's license, read in the constructor. Every
        /// license-based IsVisible check in _GetSettingsTree tests membership in this list.
        /// </summary>
        List<string> _allowedFeatures;

        #region Services

        ILocalEnvironmentService EnvironmentService { get; }
        readonly ICalendarService _calendarService;

        #endregion

        #region Constructor

        /// <summary>
        /// The base view model receives the basic app settings from baseServices rather than a
        /// page-specific settings object.
        /// </summary>
        public SettingsViewModel(BaseServices baseServices, ILocalEnvironmentService environmentService, ICalendarService calendarService)
                                : base(baseServices, baseServices.BasicAppSettings)
        {
            // Validates the injected service before the next line reads the license through it.
            EnvironmentService = Ensure.NotNull(environmentService, null);
            // Must follow the EnvironmentService assignment, since the license is read through
            // that property.
            _allowedFeatures = EnvironmentService.CurrentEnvironment.License.AllowedFeatures;
            // Only IsCalendarEnabled is read from this service, once each time the tree is built.
            _calendarService = Ensure.NotNull(calendarService, nameof(calendarService));
        }

        #endregion

        #region Commands

        DelegateCommand _restoreDefaultsCommand;

        public DelegateCommand RestoreDefaultsCommand
        {
            get
            {
                // Lazily created on first access. It cannot execute while IsBusy is true, and
                // ObservesProperty re-evaluates that whenever IsBusy changes.
                return _restoreDefaultsCommand ??
                    (_restoreDefaultsCommand = new DelegateCommand(async () => await _RestoreDefaultsCommandExecute(), () => !IsBusy)
                         .ObservesProperty(() => IsBusy));
            }
        }

        /// <summary>
        /// Asks for confirmation first, and only OK continues. The busy state is set before the
        /// reset and cleared in finally, so it is lifted whether ResetSettingsAsync succeeds or
        /// throws. A failure is shown to the user with a localized message and also logged with
        /// high priority. The menu tree is not rebuilt here; that happens only in OnNavigatedTo.
        /// </summary>
        async Task _RestoreDefaultsCommandExecute()
        {
            // Logged before the dialog, so the activity is recorded even when the user cancels.
            Logger.LogActivity(AnalyticsName.Command, $"SettingsViewModel - Restore default settings", logLevel: LogLevel.Information);

            if (await ShowDialogAsync(Localizer.GetText(nameof(Labels.Dlg_Warning)), Localizer.GetText(nameof(Labels.Dlg_RestoreDefaultSettingsQuestion)), 
                    Localizer.GetText(nameof(Labels.Dlg_OK)), Localizer.GetText(nameof(Labels.Dlg_Cancel))))
            {
                SetIsBusy(Localizer.GetText(nameof(Labels.Bsy_SettingsReset)));

                try
                {
                    await EnvironmentService.ResetSettingsAsync(true);
                }
                catch (Exception e)
                {
                    // The exception is passed to the dialog together with the localized failure
                    // text, then logged under the Environment analytics name.
                    await ShowExceptionAsync(e, Localizer.GetText(nameof(Labels.Err_RestoreDefaulSettingsFailed)));
                    Logger.Log(AnalyticsName.Environment, $"Restore default settings failed", e, LogPriority.High);
                }
                finally
                {
                    SetIsNotBusy();
                }
            }
        }

        #endregion

        /// <summary>
        /// Calls the base first, then replaces SettingItems with a fresh tree. Each visit therefore
        /// re-reads the localized texts, the calendar flag and the feature list.
        /// </summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
      
           SettingItems.Reset(_GetSettingsTree());
        }

        /// <summary>
        /// Declares every menu entry, then keeps only the top-level groups whose item has IsVisible
        /// true; child groups are not filtered here. With a license listing only CallarelTime.Id,
        /// Attachment, Media, Protocol, Service request and Email fail their checks and are
        /// dropped. Working time and Material pass, because their checks also accept
        /// CallarelTime.Id. General, Sync, Visual and Logging set no IsVisible here, so whether
        /// they survive depends on SettingDisplayItem's default.
        /// </summary>
        private List<SettingDisplayGroup<Interfaces.Settings.ISettingDisplayItem>> _GetSettingsTree()
        {
            // Visibility rules by entry: Attachment, Media, Protocol, Email and the tab child need
            // CallarelPlanning or CallarelProjects. Working time and Material also accept
            // CallarelTime. Service request needs CallarelPlanning alone, and Calendar depends
            // only on _calendarService.IsCalendarEnabled. Order values rise from 0 for General to
            // 110 for Logging, and each group's children count from 0 again.
            return new List<SettingDisplayGroup<Interfaces.Settings.ISettingDisplayItem>>
            {
                new SettingDisplayGroup<Interfaces.Settings.ISettingDisplayItem>
                {
                    // Icon holds a single character and IconColor a hex colour; both are for
                    // display only and play no part in the filtering.
                    Value = new Models.Settings.SettingDisplayItem
                    {
                        Title = Localizer.GetText(nameof(Labels.Lbl_SettingsTitle_General)),
                        SubTitle = Localizer.GetText(nameof(Labels.Lbl_SettingsSubtitle_General)),
                        Icon = "\uE894",
                        IconColor = Color.FromHex("#78909C"),
                        DestinationPageName = NavigationConstants.SettingsGeneralPage,
                        Order = 0
                    }
                },
                new SettingDisplayGroup<Interfaces.Settings.ISettingDisplayItem>
                {
                    Value = new Models.Settings.SettingDisplayItem
                    {
                        Title = Localizer.GetText(nameof(Labels.Lbl_SettingsTitle_Sync)),
                        SubTitle = Localizer.GetText(nameof(Labels.Lbl_SettingsSubtitle_Sync)),
                        Icon = "\uE627",
                        IconColor = Color.FromHex("#66BB6A"),
                        DestinationPageName = NavigationConstants.SettingsSyncPage,
                        Order = 10
                    }
                },
                new SettingDisplayGroup<Interfaces.Settings.ISettingDisplayItem>
                {
                    Value = new Models.Settings.SettingDisplayItem
                    {
                        Title = Localizer.GetText(nameof(Labels.Lbl_SettingsTitle_Attachment)),
                        SubTitle = Localizer.GetText(nameof(Labels.Lbl_SettingsSubtitle_Attachment)),
                        Icon = "\uE2BC",
                        IconColor = Color.FromHex("#CDDC39"),
                        DestinationPageName = NavigationConstants.SettingsAttachmentPage,
                        IsVisible = _allowedFeatures.Any(x => x == CallarelPlanning.Id || x == CallarelProjects.Id),
                        Order = 20
                    }
                },
                new SettingDisplayGroup<Interfaces.Settings.ISettingDisplayItem>
                {
                    Value = new Models.Settings.SettingDisplayItem
                    {
                        Title = Localizer.GetText(nameof(Labels.Lbl_SettingsTitle_Media)),
                        SubTitle = Localizer.GetText(nameof(Labels.Lbl_SettingsSubtitle_Media)),
                        Icon = "\uE410",
                        IconColor = Color.FromHex("#AB47BC"),
                        DestinationPageName = NavigationConstants.SettingsMediaPage,
                        IsVisible = _allowedFeatures.Any(x => x == CallarelPlanning.Id || x == CallarelProjects.Id),
                        Order = 30
                    }
                },
                new SettingDisplayGroup<Interfaces.Settings.ISettingDisplayItem>
                {
                    Value = new Models.Settings.SettingDisplayItem
                    {
                        Title = Localizer.GetText(nameof(Labels.Lbl_SettingsTitle_Protocol)),
                        SubTitle = Localizer.GetText(nameof(Labels.Lbl_SettingsSubtitle_Protocol)),
                        Icon = "\uE8B0",
                        IconColor = Color.FromHex("#2196F3"),
                        DestinationPageName = NavigationConstants.SettingsProtocolPage,
                        IsVisible = _allowedFeatures.Any(x => x == CallarelPlanning.Id || x == CallarelProjects.Id),
                        Order = 40
                    }
                },
                new SettingDisplayGroup<Interfaces.Settings.ISettingDisplayItem>
                {
                    Value = new Models.Settings.SettingDisplayItem
                    {
                        Title = Localizer.GetText(nameof(Labels.Lbl_SettingsTitle_WorkingTime)),
                        SubTitle = Localizer.GetText(nameof(Labels.Lbl_SettingsSubtitle_WorkingTime)),
                        Icon = "\uE192",
                        IconColor = Color.FromHex("#7CB342"),
                        DestinationPageName = NavigationConstants.SettingsWorkingTimePage,
                        IsVisible = _allowedFeatures.Any(x => x == CallarelPlanning.Id || x == CallarelProjects.Id || x == CallarelTime.Id),
                        Order = 50
                    }
                },
                new SettingDisplayGroup<Interfaces.Settings.ISettingDisplayItem>
                {
                    Value = new Models.Settings.SettingDisplayItem
                    {
                        Title = Localizer.GetText(nameof(Labels.Lbl_SettingsTitle_Material)),
                        SubTitle = Localizer.GetText(nameof(Labels.Lbl_SettingsSubtitle_Material)),
                        Icon = "\uEA3C",
                        IconColor = Color.FromHex("#FF8C00"),
                        DestinationPageName = NavigationConstants.SettingsMaterialPage,
                        IsVisible = _allowedFeatures.Any(x => x == CallarelPlanning.Id || x == CallarelProjects.Id || x == CallarelTime.Id),
                        Order = 50
                    }
                },
                new SettingDisplayGroup<Interfaces.Settings.ISettingDisplayItem>
                {
                    Value = new Models.Settings.SettingDisplayItem
                    {
                        Title = Localizer.GetText(nameof(Labels.Lbl_SettingsServiceRequest)),
                        SubTitle = Localizer.GetText(nameof(Labels.Lbl_SettingsSubtitle_ServiceRequest)),
                        Icon = "\uE869",
                        IconColor = Color.FromHex("#FFCA18"),
                        DestinationPageName = NavigationConstants.SettingsServiceRequestPage,
                        IsVisible = _allowedFeatures.Any(x => x == CallarelPlanning.Id),
                        Order = 60
                    }
                },
                new SettingDisplayGroup<Interfaces.Settings.ISettingDisplayItem>
                {
                    Value = new Models.Settings.SettingDisplayItem
                    {
                        Title = Localizer.GetText(nameof(Labels.Lbl_SettingsTitle_Email)),
                        SubTitle = Localizer.GetText(nameof(Labels.Lbl_SettingsSubtitle_Email)),
                        Icon = "\uE0BE",
                        IconColor = Color.FromHex("#5C6BC0"),
                        DestinationPageName = NavigationConstants.SettingsEmailTemplatePage,
                        IsVisible = _allowedFeatures.Any(x => x == CallarelPlanning.Id || x == CallarelProjects.Id),
                        Order = 80
                    }
                },
                new SettingDisplayGroup<Interfaces.Settings.ISettingDisplayItem>
                {
                    Value = new Models.Settings.SettingDisplayItem
                    {
                        Title = Localizer.GetText(nameof(Labels.Lbl_SettingsTitle_Calendar)),
                        SubTitle = Localizer.GetText(nameof(Labels.Lbl_SettingsSubtitle_Calendar)),
                        IconColor = Color.FromHex("#00897B"),
                        Icon = "\uE878",
                        DestinationPageName = NavigationConstants.SettingsCalendarPage,
                        Order = 90,
                        IsVisible = _calendarService.IsCalendarEnabled
                    },
                    Childs = new List<SettingDisplayGroup<Interfaces.Settings.ISettingDisplayItem>>
                    {
                        new SettingDisplayGroup<Interfaces.Settings.ISettingDisplayItem>
                        {
                            // Both calendar children reuse the Lbl_CalendarSettingsInfo subtitle
                            // and set no IsVisible. When IsCalendarEnabled is false, the final
                            // filter removes the whole Calendar group, children included.
                            Value = new Models.Settings.SettingDisplayItem
                            {
                                Title = Localizer.GetText(nameof(Labels.Lbl_MyTaskCalendarSettings)),
                                SubTitle = Localizer.GetText(nameof(Labels.Lbl_CalendarSettingsInfo)),
                                IconColor = Color.FromHex("#26A69A"),
                                Icon = "\uE877",
                                DestinationPageName = NavigationConstants.SettingsCalendarMyTasksPage,
                                Order = 0
                            }
                        },
                        new SettingDisplayGroup<Interfaces.Settings.ISettingDisplayItem>
                        {
                            Value = new Models.Settings.SettingDisplayItem
                            {
                                Title = Localizer.GetText(nameof(Labels.Lbl_VacationCalendarSettings)),
                                SubTitle = Localizer.GetText(nameof(Labels.Lbl_CalendarSettingsInfo)),
                                IconColor = Color.FromHex("#FFC107"),
                                Icon = "\uEB3E",
                                DestinationPageName = NavigationConstants.SettingsCalendarVacationsPage,
                                Order = 10
                            }
                        }
                    }
                },
                new SettingDisplayGroup<Interfaces.Settings.ISettingDisplayItem>
                {
                    Value = new Models.Settings.SettingDisplayItem
                    {
                        Title = Localizer.GetText(nameof(Labels.Lbl_SettingsTitle_Visual)),
                        SubTitle = Localizer.GetText(nameof(Labels.Lbl_SettingsSubtitle_Visual)),
                        Icon = "\uE40A",
                        IconColor = Color.FromHex("#ff6699"),
                        DestinationPageName = NavigationConstants.SettingsVisualPage,
                        Order = 100
                    },
                    Childs = new List<SettingDisplayGroup<Interfaces.Settings.ISettingDisplayItem>>
                    {
                        new SettingDisplayGroup<Interfaces.Settings.ISettingDisplayItem>
                        {
                            // The tab child's IsVisible follows the Planning/Projects license
                            // check. Because only top-level groups are filtered, it stays in
                            // Childs either way, and SettingsVisualViewModel drops hidden entries
                            // from the list it receives.
                            Value = new Models.Settings.SettingDisplayItem
                            {
                                Title = Localizer.GetText(nameof(Labels.Lbl_SettingsTitle_MenuConfig)),
                                SubTitle = Localizer.GetText(nameof(Labels.Lbl_SettingsSubtitle_MenuConfig)),
                                IconColor = Color.FromHex("#FF9800"),
                                Icon = "\uE5D2",
                                DestinationPageName = NavigationConstants.SettingsMenuPage,
                                Order = 0
                            }
                        },
                        new SettingDisplayGroup<Interfaces.Settings.ISettingDisplayItem>
                        {
                            Value = new Models.Settings.SettingDisplayItem
                            {
                                Title = Localizer.GetText(nameof(Labels.Lbl_SettingsTitle_TabConfig)),
                                SubTitle = Localizer.GetText(nameof(Labels.Lbl_SettingsSubtitle_TabConfig)),
                                IconColor = Color.FromHex("#8BC34A"),
                                Icon = "\uE8D8",
                                DestinationPageName = NavigationConstants.SettingsTabsPage,
                                IsVisible = _allowedFeatures.Any(x => x == CallarelPlanning.Id || x == CallarelProjects.Id),
                                Order = 10
                            }
                        }
                      
                    }
                },
                new SettingDisplayGroup<Interfaces.Settings.ISettingDisplayItem>
                {
                    Value = new Models.Settings.SettingDisplayItem
                    {
                        Title = Localizer.GetText(nameof(Labels.Lbl_SettingsTitle_Logging)),
                        SubTitle = Localizer.GetText(nameof(Labels.Lbl_SettingsSubtitle_Logging)),
                        Icon = "\uE868",
                        IconColor = Color.FromHex("#FF7043"),
                        DestinationPageName = NavigationConstants.SettingsLoggingPage,
                        Order = 110
                    }
                }
            }
            .Where(t => t.Value.IsVisible).ToList();
        }
    }
}
