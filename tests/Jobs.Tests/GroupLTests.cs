using System;
using System.IO;
using System.Linq;
using System.Threading;
using Newtonsoft.Json.Linq;
using WELDAVIK.Cloud.Configuration.Shared.Helpers;
using Xunit;

namespace Jobs.Tests
{
    // Jobs L (settings): a setting is stored in the data folder's preferences.json (under <scope>_<client>_<user>_<Setting>),
    // shown again on reopening its page, and read where the app uses it.
    public class GroupLTests
    {
        [Fact]
        public void L1_RestoresTheDefaultSettings()
        {
            // The switch is turned on first so that the restore has a changed value to put back;
            // UseSelectionMode must be stored as True before the restore.
            using var phone = Phone.Start(sync: false);
            OpenSettings(phone, "Lbl_SettingsTitle_General", "SettingsGeneralPage");
            phone.Type("tap Auto_Swh_SettingUseSelectionMode");
            phone.Sees("[switch] on  #Auto_Swh_SettingUseSelectionMode");
            Stored(phone, "UseSelectionMode", "True");
            phone.Type("back");
            phone.Sees("(SettingsPage)");
            // Restore Defaults sits on the settings page itself, so the test goes back from the
            // General page before tapping it.
            phone.Type("tap Auto_Btn_SettingsRestoreDefaults");
            phone.Sees("Dlg_RestoreDefaultSettingsQuestion");
            phone.Type("tap Dlg_OK");
            // The default is awaited in preferences.json first; the reopened page must then show
            // the switch off as well.
            Stored(phone, "UseSelectionMode", "False");
            phone.Type("tap Lbl_SettingsTitle_General");
            Assert.Contains("[switch] off  #Auto_Swh_SettingUseSelectionMode", phone.Sees("(SettingsGeneralPage)"));
        }

        [Fact]
        public void L2_LanguageFormatsTheTaskList()
        {
            using var phone = Phone.Start();
            OpenSettings(phone, "Lbl_SettingsTitle_General", "SettingsGeneralPage");
            phone.Type("type Auto_Pck_SettingsLanguage Deutsch");
            phone.Sees("= Deutsch");
            // The language is app-wide, so its key has no scope, client or user prefix.
            Stored(phone, "CurrentLanguageId", "1", global: true);
            Home(phone);
            phone.Type("tap Auto_Itm_HomePageItem_MyTasksMenuItem");
            Assert.Contains("14.12.2026", phone.Sees("(MyTaskListPage)"));
        }

        [Fact]
        public void L3_DemoModeStartsOnTheDemoData()
        {
            using var phone = Phone.Start(sync: false);
            OpenSettings(phone, "Lbl_SettingsTitle_General", "SettingsGeneralPage");
            phone.Type("tap Auto_Btn_SettingsDemoMode");
            phone.Sees("Dlg_DemoModeQuestion");
            phone.Type("tap Dlg_Yes");
            // Demo mode closes the app. The stored flag is checked after it has closed, and a
            // fresh start must come up on the demo data's login page.
            phone.Sees("[App] closed");
            Stored(phone, "UseMockedServices", "True", global: true);
            Assert.Contains("(LoginPage)", phone.StartAgain().Sees("John Doe", 120));
        }

        [Fact]
        public void L4_UnregisteringTheDeviceLogsOut()
        {
            using var phone = Phone.Start(sync: false);
            phone.Type("network on");
            OpenSettings(phone, "Lbl_SettingsTitle_General", "SettingsGeneralPage");
            phone.Type("tap Auto_Btn_SettingsUnregisterDevice");
            phone.Sees("Dlg_UnregistrationQuestion");
            phone.Type("tap Dlg_Yes");
            phone.Sees("[App] closed", 120);
            // Unregistering leaves the secure storage as an empty JSON object; Trim drops any
            // surrounding whitespace or newline.
            Assert.Equal("{}", File.ReadAllText(Path.Combine(phone.DataFolder, "secure-storage.json")).Trim());
        }

        [Fact]
        public void L5_SyncOnStartUpIsStored()
        {
            // The setting is read on an online start (LoginPageViewModel), which the licensing stand-in refuses.
            using var phone = Phone.Start(sync: false);
            OpenSettings(phone, "Lbl_SettingsTitle_Sync", "SettingsSyncPage");
            phone.Type("tap Auto_Swh_SyncOnStartUp");
            phone.Sees("[switch] off  #Auto_Swh_SyncOnStartUp");
            Stored(phone, "SyncOnStartUp", "False");
            Reopen(phone, "Lbl_SettingsTitle_Sync", "SettingsSyncPage");
            Assert.Contains("[switch] off  #Auto_Swh_SyncOnStartUp", phone.Screen);
        }

        [Fact]
        public void L6_TimeZoneSupportShowsOnTheTaskAndBothServiceRequestSwitchesAreStored()
        {
            using var phone = Phone.Start();
            OpenSettings(phone, "Lbl_SettingsTitle_WorkingTime", "SettingsWorkingTimePage");
            phone.Type("tap Auto_Swh_SettingsEnableTimezoneSupport");
            phone.Sees("[switch] on  #Auto_Swh_SettingsEnableTimezoneSupport");
            Stored(phone, "IsTimezoneSupportEnabled", "True");
            Reopen(phone, "Lbl_SettingsServiceRequest", "SettingsServiceRequestPage");
            phone.Type("tap Auto_Swh_SettingsServiceRequestCanSendServiceRequestAfterTaskCompletion");
            // The second switch appears only once the first is on; waiting for it keeps the next
            // tap from missing.
            phone.Sees("#Auto_Swh_SettingsServiceRequestIsSendServiceRequestButtonEnabled");
            phone.Type("tap Auto_Swh_SettingsServiceRequestIsSendServiceRequestButtonEnabled");
            phone.Sees("[switch] off  #Auto_Swh_SettingsServiceRequestIsSendServiceRequestButtonEnabled");
            Stored(phone, "CanSendServiceRequestAfterTaskCompletion", "True");
            Stored(phone, "IsSendServiceRequestButtonEnabled", "False");
            Home(phone);
            phone.Type("tap Auto_Itm_HomePageItem_MyTasksMenuItem");
            phone.Sees("(MyTaskListPage)");
            // The task page shows the time-zone label only with time-zone support on.
            phone.Type("tap Maintenance");
            phone.Sees("Lbl_DisplayTimesFor");
        }

        [Fact]
        public void L7_PhotoSizeSliderSizesTheTestPhoto()
        {
            using var phone = Phone.Start(sync: false);
            OpenSettings(phone, "Lbl_SettingsTitle_Media", "SettingsMediaPage");
            // The second control marked (0–100) is the photo size slider.
            phone.Type("type (0–100)@2 50");
            phone.Sees("[slider] 50 (0–100)");
            Stored(phone, "PhotoSizePercent", "50");
            phone.Type("tap Btn_TakeTestPhoto");
            phone.Sees("Lbl_TestPhotoSizeResult");
            phone.Type("tap Dlg_OK");
            phone.Sees("[Open] ");
            // Substring(7) drops the 7-character "[Open] " prefix, leaving the path of the opened
            // test photo.
            var path = phone.Since().Split('\n').First(l => l.StartsWith("[Open] ")).Substring(7).Trim();
            var header = File.ReadAllBytes(path);
            // Bytes 16–19 are read as a big-endian 32-bit integer. For example, bytes 00 00 01 40
            // give 320, the size expected at 50 %.
            Assert.Equal(320, (header[16] << 24) | (header[17] << 16) | (header[18] << 8) | header[19]);
        }

        [Fact]
        public void L8_ProtocolLanguageFormatsTheProtocolDates()
        {
            using var phone = Phone.Start(sync: false);
            OpenSettings(phone, "Lbl_SettingsTitle_Protocol", "SettingsProtocolPage");
            phone.Type("type ProtocolOutputFormat_Pdf ProtocolOutputFormat_Docx");
            phone.Sees("= ProtocolOutputFormat_Docx");
            phone.Type("type Lbl_ApplicationUILanguage German (Germany)");
            // With German (Germany) chosen, the preview shows today's date as day.month.year.
            Assert.Contains(DateTime.Now.ToString("dd.MM.yyyy"), phone.Sees("= German (Germany)"));
            Stored(phone, "ProtocolOutputFileFormat", "Docx");
            Stored(phone, "ProtocolFormattingLanguageCode", "de-DE");
        }

        [Fact]
        public void L9_EmailTemplateFormatIsStoredAndItsDefaultTemplateOpens()
        {
            using var phone = Phone.Start(sync: false);
            OpenSettings(phone, "Lbl_SettingsTitle_Email", "SettingsEmailTemplatePage");
            phone.Type("type Auto_Pck_SettingsEmailTemplateFormat EmailTemplateFormat_Txt");
            phone.Sees("= EmailTemplateFormat_Txt");
            Stored(phone, "EmailTemplateFormat", "Txt");
            phone.Type("tap Lbl_GetDefaultTxtTemplate");
            phone.Sees("Eml_NameOfDefaultTxtTemplate.txt");
            Reopen(phone, "Lbl_SettingsTitle_Email", "SettingsEmailTemplatePage");
            Assert.Contains("= EmailTemplateFormat_Txt", phone.Screen);
        }

        [Fact]
        public void L10_AddsACalendarThatTheTaskCalendarSettingsOffer()
        {
            using var phone = Phone.Start(sync: false);
            OpenSettings(phone, "Lbl_SettingsTitle_Calendar", "SettingsCalendarPage");
            AddCalendar(phone, "Baustellen");
            // The calendar is written to calendars.json after saving; waiting for it keeps the
            // next page from reading an older list.
            phone.Until(() => phone.ReadFile("calendars.json").Contains("\"Baustellen\""), "calendars.json holds the calendar");
            phone.Type("back");
            phone.Sees("(SettingsCalendarPage)");
            phone.Type("tap Lbl_MyTaskCalendarSettings");
            Assert.Contains("items: 1) Baustellen", phone.Sees("(SettingsCalendarMyTasksPage)"));
        }

        [Fact]
        public void L11_PutsTheTasksIntoTheChosenCalendar()
        {
            using var phone = Phone.Start();
            OpenSettings(phone, "Lbl_SettingsTitle_Calendar", "SettingsCalendarPage");
            AddCalendar(phone, "Baustellen");
            phone.Type("back");
            phone.Sees("(SettingsCalendarPage)");
            phone.Type("tap Lbl_MyTaskCalendarSettings");
            phone.Sees("(SettingsCalendarMyTasksPage)");
            // The picker starts at (none); choosing Baustellen makes it the calendar for the task
            // events.
            phone.Type("type (none) Baustellen");
            phone.Sees("= Baustellen");
            phone.Type("tap Btn_SyncCalendarEvents");
            phone.Sees("Dlg_CalendarEventsCreatedSyncInfo");
            var calendars = JObject.Parse(File.ReadAllText(Path.Combine(phone.DataFolder, "calendars.json")));
            // Events maps each key to an array of events; the arrays are flattened and their Name
            // values searched.
            Assert.Contains("Maintenance", ((JObject)calendars["Events"]).Properties().SelectMany(p => p.Value).Select(e => (string)e["Name"]));
            phone.Type("tap Btn_OK");
            // The calendar reaches the server only after a sync, so UserCalendar is checked
            // afterwards.
            phone.Sync();
            Assert.NotEmpty(phone.ServerRows("UserCalendar"));
        }

        [Fact]
        public void L12_ThemeIsStoredAndShownAgain()
        {
            // The theme goes to Application.UserAppTheme (StyleHelper); the text screen shows no colours.
            using var phone = Phone.Start(sync: false);
            OpenSettings(phone, "Lbl_SettingsTitle_Visual", "SettingsVisualPage");
            phone.Type("type Auto_Pck_SettingsTheme Theme_Dark");
            phone.Sees("= Theme_Dark");
            // The theme is app-wide, so the key has no prefix, and Theme_Dark is stored as 2.
            Stored(phone, "AppTheme", "2", global: true);
            Reopen(phone, "Lbl_SettingsTitle_Visual", "SettingsVisualPage");
            Assert.Contains("= Theme_Dark", phone.Screen);
        }

        [Fact]
        public void L13_ReordersHidesAndShowsAgainHomeTiles()
        {
            using var phone = Phone.Start(sync: false);
            OpenSettings(phone, "Lbl_SettingsTitle_Visual", "SettingsVisualPage");
            phone.Type("tap Lbl_SettingsTitle_MenuConfig");
            phone.Sees("(SettingsMenuPage)");
            // The home page's group is listed first; Mnu_Stocklist goes before Mnu_MyTasks, Mnu_AssistantTasks is hidden.
            phone.Type("drag Mnu_Stocklist Mnu_MyTasks");
            phone.Sees("Mnu_Stocklist");
            // The third checked box belongs to the tile hidden here.
            phone.Type("tap [x]@3");
            phone.Sees("[ ]");
            phone.Type("tap Auto_Btn_SettingsMenuSave");
            phone.Sees("(SettingsVisualPage)");
            var home = Home(phone);
            Assert.True(home.IndexOf("#Auto_Itm_HomePageItem_StockListMenuItem") < home.IndexOf("#Auto_Itm_HomePageItem_MyTasksMenuItem"), home);
            Assert.DoesNotContain("#Auto_Itm_HomePageItem_AssistantTasksMenuItem", home);

            // Opened again, the hidden item's box is blank and shows it again.
            OpenSettings(phone, "Lbl_SettingsTitle_Visual", "SettingsVisualPage");
            phone.Type("tap Lbl_SettingsTitle_MenuConfig");
            phone.Sees("(SettingsMenuPage)");
            // Only one tile is hidden, so the first blank box is its box.
            phone.Type("tap [ ]@1");
            phone.Type("tap Auto_Btn_SettingsMenuSave");
            phone.Sees("(SettingsVisualPage)");
            Assert.Contains("#Auto_Itm_HomePageItem_AssistantTasksMenuItem", Home(phone));
        }

        [Fact]
        public void L14_ReordersAndHidesTaskTabs()
        {
            using var phone = Phone.Start();
            OpenSettings(phone, "Lbl_SettingsTitle_Visual", "SettingsVisualPage");
            phone.Type("tap Lbl_SettingsTitle_TabConfig");
            phone.Sees("(SettingsTabsPage)");
            // Without the servers' setting of the task's tabs their order is fixed.
            phone.Type("drag NotesTabPage MaterialListTabPage");
            phone.Sees("(that list does not drag its items)");

            // A restore resets the tabs, then fetches the servers' settings; a second one, once the first is through,
            // resets the tabs by the setting, which lets the user order them.
            var settings = Path.Combine(phone.DataFolder, "local", Phone.ScopeId, Phone.ClientId, Phone.UserId + "_as.txt");
            phone.Type("back");
            phone.Sees("(SettingsVisualPage)");
            phone.Type("back");
            phone.Sees("(SettingsPage)");
            // Only restores whose question appeared count. While the button answers that it is
            // disabled, it is tapped again without counting.
            for (var restored = 0; restored < 2;)
            {
                phone.Type("tap Auto_Btn_SettingsRestoreDefaults");
                phone.Until(() => phone.Since().Contains("Dlg_RestoreDefaultSettingsQuestion") || phone.Since().Contains("is disabled"), "the restore answers");
                if (phone.Since().Contains("is disabled"))
                    continue;
                phone.Type("tap Dlg_OK");
                phone.Until(() => File.Exists(settings), "the servers' settings are fetched");
                restored++;
            }
            // The constant is a long. A constant pattern on a boxed value matches only the same
            // type, so an int 9 would not match a long count.
            phone.Until(() => phone.Db("select count(*) from TabbedPageSetting where IsOrderChangeable = 1")[0][0] is 9L, "the task's tabs are reset by the servers' setting");
            phone.Type("tap Lbl_SettingsTitle_Visual");
            phone.Sees("(SettingsVisualPage)");
            phone.Type("tap Lbl_SettingsTitle_TabConfig");
            phone.Sees("(SettingsTabsPage)");
            // The task's tabs: Working time (locked), then Notes dragged before Material, whose box is then the fourth.
            phone.Type("drag NotesTabPage MaterialListTabPage");
            phone.Sees("NotesTabPage");
            phone.Type("tap [x]@4");
            phone.Sees("[ ]");
            phone.Type("tap Auto_Btn_TabPageSave");
            phone.Sees("(SettingsVisualPage)");
            Home(phone);
            phone.Type("tap Auto_Itm_HomePageItem_MyTasksMenuItem");
            phone.Sees("(MyTaskListPage)");
            phone.Type("tap Maintenance");
            // The task page is read once the assistant tab is on screen. The hidden Material tab
            // must be absent, and Notes must come before Documents.
            var task = phone.Sees("#Tab_AssistantListContentView");
            Assert.DoesNotContain("#Tab_MaterialListContentView", task);
            Assert.True(task.IndexOf("#Tab_NotesContentView") < task.IndexOf("#Tab_DocumentListContentView"), task);
        }

        [Fact]
        public void L15_UploadsADiagnosticsSnapshot()
        {
            using var phone = Phone.Start(sync: false);
            phone.Type("network on");
            OpenSettings(phone, "Lbl_SettingsTitle_Logging", "SettingsLoggingPage");
            phone.Type("tap Btn_ExportData");
            phone.Sees("Msg_ExportConnected");
            phone.Type("tap Btn_OK");
            phone.Sees("Dlg_ExportEnterCode");
            // The export asks for a code; a freshly generated security code is entered.
            phone.Type("type Auto_Ent_PromptValue " + SecurityCodeGenerator.Generate());
            phone.Type("tap Dlg_OK");
            phone.Until(() => phone.Server.Snapshots.Count > 0, "a snapshot is uploaded");
            // Exactly one snapshot must arrive.
            Assert.Single(phone.Server.Snapshots);
        }

        /// <summary>
        /// Starts from the home page: opens Settings, then the entry, and returns the screen once
        /// the page shows.
        /// </summary>
        private static string OpenSettings(Phone phone, string entry, string page)
        {
            phone.Type("tap Auto_Itm_HomePageItem_SettingsMenuItem");
            phone.Sees("(SettingsPage)");
            phone.Type("tap " + entry);
            return phone.Sees($"({page})");
        }

        /// <summary>
        /// Starts on a settings subpage: goes back to Settings and opens the entry again, so the
        /// page loads its stored values anew.
        /// </summary>
        private static string Reopen(Phone phone, string entry, string page)
        {
            phone.Type("back");
            phone.Sees("(SettingsPage)");
            phone.Type("tap " + entry);
            return phone.Sees($"({page})");
        }

        /// <summary>
        /// Starts on a settings subpage: two steps back reach the home page, whose screen is
        /// returned.
        /// </summary>
        private static string Home(Phone phone)
        {
            phone.Type("back");
            phone.Sees("(SettingsPage)");
            phone.Type("back");
            return phone.Sees("(HomePage)");
        }

        private static void AddCalendar(Phone phone, string name)
        {
            phone.Type("tap Auto_Btn_ManageCalendars");
            phone.Sees("(CalendarListPage)");
            phone.Type("tap Auto_Btn_AddCalendar");
            phone.Sees("(CalendarEditPage)");
            phone.Type($"type Auto_Ent_CalendarNameEditTitle {name}");
            // The editor shows the name as soon as it is typed: the list of calendars shows it once it is saved.
            phone.Type("tap Btn_Save");
            phone.Until(() => phone.Screen.Contains("(CalendarListPage)") && phone.Screen.Contains(name), "the list of calendars shows " + name);
        }

        /// <summary>Waits (10 s) until preferences.json holds the value for the setting, per user or (global) app-wide.</summary>
        private static void Stored(Phone phone, string setting, string value, bool global = false)
        {
            // A per-user key joins the scope, client and user IDs with the setting, e.g.
            // <ScopeId>_<ClientId>_<UserId>_SyncOnStartUp. A global key is the bare setting name.
            var key = global ? setting : $"{Phone.ScopeId}_{Phone.ClientId}_{Phone.UserId}_{setting}";
            string stored = null;
            // Polls every 200 ms until the value matches or 10 s pass. The last value read is then
            // asserted, null if the key was never found.
            for (var until = DateTime.UtcNow.AddSeconds(10); stored != value && DateTime.UtcNow < until; Thread.Sleep(200))
            {
                // A file read while it is being written may not parse; that read is dropped and
                // retried on the next round.
                try
                {
                    // The cast turns a JSON true into "True" and a number into its digits, so all
                    // values are compared as text.
                    stored = (string)JObject.Parse(phone.ReadFile("preferences.json"))[key];
                }
                catch (Newtonsoft.Json.JsonException)
                {
                }
            }

            Assert.Equal(value, stored);
        }
    }
}
