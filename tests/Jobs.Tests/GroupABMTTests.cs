/*
 * End-to-end tests drive the app on a simulated phone through Phone. Start launches the app, Type
 * sends one user command such as tap, type, drag, menu, back or network on/off, and Sees waits
 * until a text appears and returns the text seen, with an optional longer wait as its second
 * argument. State is then checked where the app keeps it: SQL on the phone's database through Db,
 * preferences.json in DataFolder, and server rows through ServerRows. Until polls a condition
 * whenever a write may lag behind the screen. StartAgain restarts the app with variables such as
 * CALLAREL_NETWORK=on, and preferences are edited only once the app has quit or ended.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Jobs.Tests
{
    // Jobs A (start, session), B (my tasks), M (information) and T (test pages), typed as a user types them on the README
    // try behind the licence check. A6 (a reset backend database) cannot be reached on the phone, whose licence is refused
    // online before the check runs: tests/Client.Tests/GroupABMTRulesTests.cs covers its rule.
    public class GroupABMTTests
    {
        /// <summary>
        /// These are the ids of the two task rows in MyTaskView. Tests check Task1 after opening
        /// the Maintenance task and Task2 after opening the Repair task.
        /// </summary>
        private const string Task1 = "d3000000-0000-4000-8000-000000000001";
        private const string Task2 = "d3000000-0000-4000-8000-000000000002";
        private const string Menu = "\ue5d3", Search = "\ue8b6", SearchClose = "\ue5c4", Filter = "\uef4f", Sort = "\ue164",
            Reorder = "\ue16d", Accept = "\ue876", Select = "\ue3c6", SelectClose = "\ue5cd", SortActive = "\ue834";

        // Quits the phone's app, then changes the preferences it left.
        private static void Quit(Phone phone, Action<JObject> change = null)
        {
            // The app is quit before the file is touched, so the edited preferences are what the
            // next StartAgain reads.
            phone.Quit();
            ChangePreferences(phone, change);
        }

        private static void ChangePreferences(Phone phone, Action<JObject> change)
        {
            // A null change leaves the file neither read nor written.
            if (change == null)
                return;
            var file = Path.Combine(phone.DataFolder, "preferences.json");
            // The whole file is parsed, edited in place by change, and written back. Preferences
            // that hold objects are JSON text inside a string value, as A5's edits show.
            var preferences = JObject.Parse(File.ReadAllText(file));
            change(preferences);
            File.WriteAllText(file, preferences.ToString());
        }

        /// <summary>
        /// An absent key yields null, which is what A1's NotNull check relies on.
        /// </summary>
        private static string Preference(Phone phone, string key)
            => (string)JObject.Parse(File.ReadAllText(Path.Combine(phone.DataFolder, "preferences.json")))[key];

        /// <summary>
        /// Casts the first column of the first row to long, the type SQLite integers come back as.
        /// It also reads single values such as Sequence or Status, with the first value bound to
        /// $p0.
        /// </summary>
        private static long Count(Phone phone, string sql, params object[] values) => (long)phone.Db(sql, values)[0][0];

        private static void TaskMenu(Phone phone, string item)
        {
            phone.Type("tap " + Menu);
            // Waiting for the menu's close button ensures the menu is open before its item is
            // tapped.
            phone.Sees("Btn_Close");
            phone.Type("tap " + item);
        }

        [Fact]
        public void A1_ANewerStoreVersionOpensTheStoreOrIsRemindedLater()
        {
            using var phone = Phone.Start(sync: false);
            // The network is on and the store reports a version above the app's own, which M1
            // shows as 2.40.0.
            var online = new[] { "CALLAREL_NETWORK=on", "CALLAREL_STORE_VERSION=2.41.0" };
            // The update prompt may take up to 120 to show after the restart.
            phone.StartAgain(online).Sees("Btn_OpenInAppStore", 120);
            phone.Type("tap Btn_OpenInAppStore");
            // Tapping the store button logs the store page opening, then the app closes and its
            // process ends.
            Assert.Contains("[Store] open the app's store page", phone.Sees("[App] closed"));
            Assert.True(phone.Ended());

            // The reminder is due again once its time is gone; remind me later goes on to the login.
            ChangePreferences(phone, p => p.Remove("LastRemindForUpdate"));
            // The app already ended in the store step, so the preferences could be edited without
            // Quit before this start.
            phone.StartAgain(online).Sees("Btn_RemindMeLater", 120);
            phone.Type("tap Btn_RemindMeLater");
            phone.Sees("(LoginPage)");

            // Quit lets the test read the preferences the app wrote; remind me later stored
            // LastRemindForUpdate.
            phone.Quit();
            Assert.NotNull(Preference(phone, "LastRemindForUpdate"));
            // With that timestamp present, the next online start reaches the login page without
            // showing the prompt.
            Assert.DoesNotContain("Btn_RemindMeLater", phone.StartAgain(online).Sees("(LoginPage)", 120));
        }

        [Fact]
        public void A2_TheStoredLicenceLogsInOfflineAndTheLicenceServerRefusesOnline()
        {
            using var phone = Phone.Start(sync: false);
            // Offline, the stored licence opens the main menu with the user's name label. The
            // MyTaskView table exists even with sync: false.
            phone.Type("menu");
            Assert.Contains("Max Muster  #Auto_Lbl_MainPageUsersName", phone.Sees("Btn_SynchronizeFull"));
            Assert.NotEmpty(phone.Db("select name from sqlite_master where name = 'MyTaskView'"));

            // Online, the licence server refuses the same licence with a dialog, and OK leads back
            // to the login button.
            phone.StartAgain("CALLAREL_NETWORK=on").Sees("Dlg_LicenseAccessForbidden", 120);
            phone.Type("tap Btn_OK");
            phone.Sees("Btn_Login");
        }

        [Fact]
        public void A3_LogoutLeavesTheLoginPageWithoutTheCurrentEnvironment()
        {
            using var phone = Phone.Start(sync: false);
            // Logging out is done from the main menu.
            phone.Type("menu");
            phone.Sees("Mnu_Logout");
            phone.Type("tap Mnu_Logout");
            phone.Sees("Lbl_WelcomeToCALLAREL");
            // Equal with string.Empty rather than null shows the key is still present, just
            // emptied.
            Assert.Equal(string.Empty, Preference(phone, "CurrentLocalEnvironment_key"));
        }

        [Fact]
        public void A4_ExitAsksAndClosesTheApp()
        {
            using var phone = Phone.Start(sync: false);
            // The exit button asks first; answering No stays on the home page.
            phone.Type("tap Auto_Btn_HomeExit");
            phone.Sees("Dlg_No");
            phone.Type("tap Dlg_No");
            phone.Sees("(HomePage)");
            // A second exit answered Yes closes the app and ends its process.
            phone.Type("tap Auto_Btn_HomeExit");
            phone.Sees("Dlg_Yes");
            phone.Type("tap Dlg_Yes");
            phone.Sees("[App] closed");
            Assert.True(phone.Ended());
        }

        [Fact]
        public void A5_AnUpdatedAppUpgradesTheDataOfTheOlderVersionOnceOnline()
        {
            using var phone = Phone.Start();
            // The network is off so the first upgrade attempt is refused.
            phone.Type("network off");
            // After quitting, the stored data is made to look older. LastRunAppVersion gets the
            // JSON string text for 2.39.0, and every preference whose text carries the 2.40.0
            // Version marker gets 2.39.0 instead.
            Quit(phone, p =>
            {
                p["LastRunAppVersion"] = "\"2.39.0\"";
                // ToList gathers the matching properties first, so their values are replaced only
                // after the enumeration of Properties has finished.
                foreach (var entry in p.Properties().Where(e => ((string)e.Value).Contains("\"Version\":\"2.40.0\"")).ToList())
                    entry.Value = ((string)entry.Value).Replace("\"Version\":\"2.40.0\"", "\"Version\":\"2.39.0\"");
            });
            // The older data brings up the upgrade prompt on start.
            phone.StartAgain().Sees("Btn_Upgrade", 120);
            phone.Type("tap Btn_Upgrade");
            // Offline, the upgrade asks to be online; Cancel leaves the Not now choice on screen.
            phone.Sees("Dlg_MustBeOnlineForUpgrade");
            phone.Type("tap Dlg_Cancel");
            phone.Sees("Btn_NotNow");
            // Back online, the same button runs the upgrade through to the home page, which may
            // take up to 180.
            phone.Type("network on");
            phone.Type("tap Btn_Upgrade");
            phone.Sees("(HomePage)", 180);
            // The upgrade writes the current version back into both preferences and keeps the
            // three synced tasks.
            Assert.Equal("\"2.40.0\"", Preference(phone, "LastRunAppVersion"));
            Assert.Contains("\"Version\":\"2.40.0\"", Preference(phone, "CurrentLocalEnvironment_key"));
            Assert.Equal(3L, Count(phone, "select count(*) from MyTaskView"));
        }

        [Fact]
        public void A7_MenuAndTilesOpenTheirPages()
        {
            using var phone = Phone.Start();
            // The home tile opens the task list, where Repair is listed; the main menu's About
            // item opens the about page.
            phone.Type("tap Auto_Itm_HomePageItem_MyTasksMenuItem");
            Assert.Contains("(MyTaskListPage)", phone.Sees("Repair"));
            phone.Type("menu");
            phone.Sees("Auto_Itm_MainMenuItem_AboutMenuItem");
            phone.Type("tap Auto_Itm_MainMenuItem_AboutMenuItem");
            phone.Sees("(AboutPage)");
        }

        [Fact]
        public void A8_AFullSyncPullsTheDataAndSaysSo()
        {
            using var phone = Phone.Start(sync: false);
            // Started without sync, so the tasks counted afterwards come from this full sync.
            phone.Type("network on");
            phone.Type("menu");
            phone.Sees("Btn_SynchronizeFull");
            phone.Type("tap Btn_SynchronizeFull");
            // Once the finished dialog shows, three tasks are stored and no row is left in
            // __operations.
            phone.Sees("Dlg_SyncFinished", 180);
            Assert.Equal(3L, Count(phone, "select count(*) from MyTaskView"));
            Assert.Equal(0L, Count(phone, "select count(*) from __operations"));
        }

        [Fact]
        public void A9_AnExceptionIsReportedByEmail()
        {
            using var phone = Phone.Start(sync: false);
            // The path runs through the test UI menu to the dialog page, whose Exception button
            // raises one.
            phone.Type("menu");
            phone.Sees("Auto_Itm_MainMenuItem_TestUIMenuItem");
            phone.Type("tap Auto_Itm_MainMenuItem_TestUIMenuItem");
            phone.Sees("Test Dialogs");
            phone.Type("tap Test Dialogs");
            phone.Sees("(TestDialogPage)");
            phone.Type("tap Exception");
            phone.Sees("Btn_Report");
            phone.Type("tap Btn_Report");
            // Report composes an email, and the text seen up to its logged subject line names the
            // exception's type.
            Assert.Contains("ArgumentOutOfRangeException", phone.Sees("subject: CALLAREL Exception report"));
        }

        [Fact]
        public void A10_ATaskListIsSortedDescendingAndTheSortIsKept()
        {
            using var phone = Phone.Start();
            phone.Type("tap Auto_Itm_HomePageItem_MyTasksMenuItem");
            var screen = phone.Sees("#Auto_Btn_AddUnplannedTask");
            // Before any sort change, Maintenance is listed above Repair.
            Assert.True(screen.IndexOf("Maintenance") < screen.IndexOf("Repair"));
            phone.Type("tap " + Sort);
            // Waiting for Btn_Apply ensures the sort dialog is open before its rows are tapped.
            phone.Sees("Btn_Apply");
            phone.Type("tap " + SortActive + "@1");  // sequence off
            phone.Type("tap Ascending@2");           // start
            phone.Sees("Descending");
            phone.Type("tap Btn_Apply");
            // Once applied, the order flips, and the sort is stored in SortGroupMyTasks_1 as
            // direction 1, active.
            screen = phone.Sees("#Auto_Btn_AddUnplannedTask");
            Assert.True(screen.IndexOf("Repair") < screen.IndexOf("Maintenance"));
            Assert.Contains("\"SortDirection\":1,\"IsActive\":true", Preference(phone, "SortGroupMyTasks_1"));
        }

        [Fact]
        public void B1_TasksAreSearchedReorderedAndTheirSiteIsNavigatedTo()
        {
            using var phone = Phone.Start();
            phone.Type("tap Auto_Itm_HomePageItem_MyTasksMenuItem");
            phone.Sees("Repair");
            // The search entry's placeholder shows once search mode is on.
            phone.Type("tap " + Search);
            phone.Sees("(Lbl_EnterSearchText)");
            phone.Type("type Lbl_EnterSearchText filter");
            // Searching for filter hides Maintenance; closing the search shows it again.
            Assert.DoesNotContain("Maintenance", phone.Sees("[entry] filter"));
            phone.Type("tap " + SearchClose);
            phone.Sees("Maintenance");

            // The second task's directions button asks first, and Yes opens the map at the task's
            // site with driving navigation.
            phone.Type("tap Auto_Btn_MyTaskOpenDirections@2");
            phone.Sees("Msg_MyTaskStartNavigation");
            phone.Type("tap Dlg_Yes");
            phone.Sees("[Map] open 'Hauptstraße 12, 80331 München, DE', navigation: Driving");

            // In reorder mode, Repair is dragged onto Maintenance and the new order is accepted.
            phone.Type("tap " + Reorder);
            phone.Sees(Accept);
            phone.Type("drag Repair Maintenance");
            phone.Type("tap " + Accept);
            var screen = phone.Sees("#Auto_Btn_AddUnplannedTask");
            Assert.True(screen.IndexOf("Repair") < screen.IndexOf("Maintenance"));
            // The stored Sequence may be written after the screen changes, so Until polls until
            // Task2's value is below Task1's.
            phone.Until(() => Count(phone, "select Sequence from MyTaskView where id = $p0", Task2) < Count(phone, "select Sequence from MyTaskView where id = $p0", Task1));
        }

        [Fact]
        public void B2_AFilterShowsOnlyItsTasksAndIsStored()
        {
            using var phone = Phone.Start();
            phone.Type("tap Auto_Itm_HomePageItem_MyTasksMenuItem");
            phone.Sees("Repair");
            // The filter is set to Repair tasks only and saved under a typed name.
            phone.Type("tap " + Filter);
            phone.Sees("Auto_Btn_FilterMyTaskApply");
            phone.Type("tap Repair");
            phone.Type("type Auto_Ent_FilterMyTaskName Only repairs");
            phone.Type("tap Auto_Btn_FilterMyTaskApply");
            // Maintenance is gone from the list, and exactly one stored filter row is active.
            Assert.DoesNotContain("Maintenance", phone.Sees("#Auto_Btn_AddUnplannedTask"));
            Assert.Equal(1L, Count(phone, "select count(*) from LocalEntityFilter where IsActive = 1"));
        }

        [Fact]
        public void B3_ATaskOpensReadWithItsTabsAndMenu()
        {
            using var phone = Phone.Start();
            phone.OpenTask("Maintenance");
            // Opening the task marks Task1 read.
            Assert.Equal(1L, Count(phone, "select IsRead from MyTaskView where id = $p0", Task1));
            // The Notes and Assistants tabs each show their own content.
            phone.Type("tap Tab_NotesContentView");
            phone.Sees("Yearly check according to the contract.");
            phone.Type("tap Tab_AssistantListContentView");
            phone.Sees("Anna Berg");
            // The task menu offers completion next to its close button.
            phone.Type("tap " + Menu);
            Assert.Contains("Btn_CompleteTask", phone.Sees("Btn_Close"));
        }

        [Fact]
        public void B4_TheTaskDetailsShowTheCustomerAndOpenTheSystemDocuments()
        {
            using var phone = Phone.Start();
            phone.OpenTask("Maintenance");
            // Tapping the order number opens the details, which show the customer's name and
            // address block.
            phone.Type("tap SO-2026-001");
            var screen = phone.Sees("Auto_Btn_MyTaskShowAllSystemDocuments");
            Assert.Contains("Lbl_Customer\n  Mustermann Haustechnik GmbH\n  Hauptstraße 12\n  80331 München", screen);
            // Tapping a system document opens it, as the [Open] output shows; the show-all button
            // lists it as well.
            phone.Type("tap HP200-manual.txt");
            phone.Sees("[Open]");
            phone.Type("tap Auto_Btn_MyTaskShowAllSystemDocuments");
            phone.Sees("HP200-manual.txt");
        }

        [Fact]
        public void B5_ACompletedTaskIsFinishedAndSent()
        {
            using var phone = Phone.Start();
            // Completing offline switched off on the servers: offline, the completion stops before it closes the running time.
            phone.ServerAppSetting("CanCompleteTaskIfOffline", "Complete offline", 4, "false");
            // Restoring the defaults makes the app read the servers' settings again.
            phone.Type("tap Auto_Itm_HomePageItem_SettingsMenuItem");
            phone.Type("tap Auto_Btn_SettingsRestoreDefaults");
            phone.Sees("Dlg_RestoreDefaultSettingsQuestion");
            phone.Type("tap Dlg_OK");
            // The user's settings file lies under local, the scope and the client; the wait ends
            // once it names the changed setting.
            var settings = Path.Combine(phone.DataFolder, "local", Phone.ScopeId, Phone.ClientId, Phone.UserId + "_as.txt");
            phone.Until(() => File.Exists(settings) && File.ReadAllText(settings).Contains("CanCompleteTaskIfOffline"), "the servers' settings are read");
            // Back to the home page before the task is opened.
            phone.Type("back");
            phone.OpenTask("Repair");
            phone.Type("tap " + SelectClose);
            // A working time started at 07:45 is saved with no end, shown as "07:45 - ".
            phone.Type("tap Auto_Btn_WorkingTimeAdd");
            phone.Type("type Auto_Tim_WorkingTimeStart 07:45");
            phone.Type("tap Btn_Save");
            phone.Sees("07:45 - ");
            // Offline, the continued completion stops at a must-be-online dialog, which is
            // cancelled.
            phone.Type("network off");
            TaskMenu(phone, "Btn_CompleteTask");
            phone.Type("tap Dlg_Continue");
            phone.Sees("Dlg_MustBeOnlineForSyncFinishedTawk");
            phone.Type("tap Dlg_Cancel");
            // The running time on Task2's confirmation row still has no end.
            Assert.Equal(DBNull.Value, phone.Db("select IndmEnd from IndmConfirmationObject where IndmActualResourceAllocationId = $p0", Task2).Single()[0]);

            // Online, a full sync still running when the completion comes to its own sync is waited for.
            phone.Type("network on");
            // A background task takes the lock on phone.Server.Sync and holds it until held is
            // set, so any server sync that locks it has to wait.
            using var held = new System.Threading.ManualResetEventSlim();
            var holder = System.Threading.Tasks.Task.Run(() => { lock (phone.Server.Sync) held.Wait(); });
            // A full sync is started, the menu is opened again, and the completion runs while that
            // sync is held.
            phone.Type("menu");
            phone.Type("tap Btn_SynchronizeFull");
            phone.Type("menu");
            TaskMenu(phone, "Btn_CompleteTask");
            phone.Type("tap Dlg_Continue");
            // The completion closes the running time even though the held sync has not finished.
            phone.Until(() => phone.Db("select IndmEnd from IndmConfirmationObject where IndmActualResourceAllocationId = $p0", Task2).Single()[0] != DBNull.Value);
            // The lock is kept three seconds longer, then released; holder.Wait ensures it has
            // been given back before the dialog is awaited.
            System.Threading.Thread.Sleep(3000);
            held.Set();
            holder.Wait();
            // The completed dialog may take up to 120 once the sync can go on.
            phone.Sees("Dlg_TaskCompleted", 120);
            // The task's page is left once, back to the list.
            Assert.Contains("(MyTaskListPage)", phone.ToastGone().Screen);
            // Leaving the task's page produced no navigation error in the output.
            Assert.DoesNotContain("Navigation failed", phone.Output);
            // Locally Task2 has Status 2, and Until then polls the server's allocation row until
            // it reads Finished.
            Assert.Equal(2L, Count(phone, "select Status from MyTaskView where id = $p0", Task2));
            phone.Until(() => (string)phone.ServerRows("IsdmConfirmationServiceResourceAllocation").Single(r => (string)r["id"] == Task2)["IndmStatus"] == "Finished");
        }

        [Fact]
        public void B6_ARejectedTaskKeepsItsReasonAsAnActivity()
        {
            using var phone = Phone.Start();
            phone.OpenTask("Maintenance");
            TaskMenu(phone, "Mnu_RejectTask");
            // The reject popup opens with its reason entry.
            phone.Sees("Auto_Ent_RejectedTaskEditReason");
            phone.Type("tap Btn_RejectTask");
            // While the reason is empty, the reject button stays disabled.
            phone.Sees("('Btn_RejectTask' is disabled)");
            phone.Type("type Auto_Ent_RejectedTaskEditReason Customer not at home");
            phone.Type("tap Btn_RejectTask");
            // A typed reason enables the button, and rejecting opens an activity editor.
            phone.Sees("(ActivityEditPage)");
            phone.Type("tap Btn_Cancel");  // the reject popup stays over the activity until closed
            phone.Sees("(ActivityEditPage)");
            // Saving the activity with a category and a processor returns to the task's tabbed
            // page.
            phone.Type("type Auto_Pic_ActivityCategory Sales");
            phone.Type("type Auto_Pic_ActivityProcessor Max Muster");
            phone.Type("tap Btn_Save");
            phone.Sees("(MyTaskTabbedPage)");
            // The activity row may be written late, so Until polls for it.
            phone.Until(() => Count(phone, "select count(*) from IsdmActivity where IndmResourceAllocationId = $p0", Task1) == 1);
            // The rejected task has Status 3, and its one activity keeps the typed reason as its
            // note.
            Assert.Equal(3L, Count(phone, "select Status from MyTaskView where id = $p0", Task1));
            Assert.Equal(1L, Count(phone, "select count(*) from IsdmActivity where IndmResourceAllocationId = $p0 and IndmNote = 'Customer not at home'", Task1));
        }

        [Fact]
        public void B7_AnImpededTaskIsRestarted()
        {
            using var phone = Phone.Start();
            phone.OpenTask("Repair");
            TaskMenu(phone, "Mnu_RejectTask");
            phone.Sees("Auto_Ent_RejectedTaskEditReason");
            phone.Type("type Auto_Ent_RejectedTaskEditReason Part missing");
            // The impediment button, with a reason typed, also opens the activity editor; two
            // cancels then close the popup and the editor.
            phone.Type("tap Btn_ImpedimentTask");
            phone.Sees("(ActivityEditPage)");
            phone.Type("tap Btn_Cancel");
            phone.Sees("(ActivityEditPage)");
            phone.Type("tap Btn_Cancel");
            phone.Sees("(MyTaskTabbedPage)");
            // An impeded task has Status 4.
            Assert.Equal(4L, Count(phone, "select Status from MyTaskView where id = $p0", Task2));
            // Restarting asks for confirmation, after which Status returns to 0.
            TaskMenu(phone, "Mnu_RestartTask");
            phone.Sees("Msg_RestartTask");
            phone.Type("tap Dlg_Yes");
            phone.Until(() => Count(phone, "select Status from MyTaskView where id = $p0", Task2) == 0);
        }

        /// <summary>
        /// Opens the unplanned task form from the task list; its find-system button shows the form
        /// is ready.
        /// </summary>
        private static void OpenUnplannedTask(Phone phone)
        {
            phone.Type("tap Auto_Itm_HomePageItem_MyTasksMenuItem");
            phone.Sees("Repair");
            phone.Type("tap Auto_Btn_AddUnplannedTask");
            phone.Sees("Auto_Btn_UnplannedTaskFindSystem");
        }

        [Fact]
        public void B8_AnUnplannedTaskIsCreated()
        {
            using var phone = Phone.Start();
            OpenUnplannedTask(phone);
            // Topic, operation type, start and end are typed; customer, system and contact are
            // then picked in their combo boxes, each at position @2.
            phone.Type("type Auto_Ent_UnplannedTaskTopic Leak check at heat pump");
            phone.Type("type Auto_Pic_UnplannedTaskOperationType Repair");
            phone.Type("type Auto_Tim_UnplannedTaskStart 09:00");
            phone.Type("type Auto_Tim_UnplannedTaskEnd 10:30");
            phone.Type("type Auto_Cmb_UnplannedTaskCustomer@2 Mustermann Haustechnik GmbH");
            // Choosing the customer narrows the system combo to a single entry.
            phone.Sees("items: 1) Heat pump HP-200  #Auto_Cmb_UnplannedTaskSystem");
            phone.Type("type Auto_Cmb_UnplannedTaskSystem@2 Heat pump HP-200");
            phone.Type("type Auto_Cmb_UnplannedTaskContact@2 Julia Weber");
            phone.Type("tap Btn_Save");
            phone.Sees("Lbl_ListBarItems3");
            // After saving, the list bar appears again and exactly one unplanned row has the typed
            // topic and system.
            Assert.Equal(1L, Count(phone, "select count(*) from MyTaskView where IsUnplannedTask = 1 and OrderItemName = 'Leak check at heat pump' and SystemName = 'Heat pump HP-200'"));
        }

        [Fact]
        public void B10_ASystemIsFoundAtTheCustomersLocation()
        {
            using var phone = Phone.Start();
            OpenUnplannedTask(phone);
            // With a customer chosen, the find-system page loads the systems at that customer's
            // location.
            phone.Type("type Auto_Cmb_UnplannedTaskCustomer@2 Mustermann Haustechnik GmbH");
            phone.Type("tap Auto_Btn_UnplannedTaskFindSystem");
            phone.Sees("(LoadServiceSystemPage)");
            phone.Type("tap Auto_Btn_LoadData");
            // The loaded system is shown by its serial; tapping its name fills the system box.
            phone.Sees("HP200-4711");
            phone.Type("tap Heat pump HP-200");
            phone.Sees("[entry] Heat pump HP-200 ()  #Auto_Cmb_UnplannedTaskSystem");
        }

        [Fact]
        public void B9_ACustomerIsFoundInTheBackend()
        {
            using var phone = Phone.Start();
            OpenUnplannedTask(phone);
            phone.Type("tap Auto_Btn_UnplannedTaskFindCustomer");
            phone.Sees("(LoadCustomersPage)");
            // Searching for muster loads the matching customers and contacts together.
            phone.Type("type Auto_Ent_FilterSearchedText muster");
            phone.Type("tap Auto_Btn_LoadData");
            var found = phone.Sees("Lbl_ListBarItems3");
            foreach (var name in new[] { "Mustermann Haustechnik GmbH", "Julia Weber", "Max Muster" })
                Assert.Contains(name, found);
            phone.Type("tap Julia Weber");
            // Tapping a contact fills the customer box with the name, surname first.
            phone.Sees("[entry] Weber Julia ()  #Auto_Cmb_UnplannedTaskCustomer");
        }

        [Fact]
        public void B11_ATaskIsPutInTheDeviceCalendar()
        {
            using var phone = Phone.Start();
            // The phone's own calendar app has a calendar.
            File.WriteAllText(Path.Combine(phone.DataFolder, "calendars.json"),
                "{\"Calendars\":[{\"ExternalID\":\"cal-1\",\"Name\":\"Service jobs\",\"CanEditCalendar\":true,\"CanEditEvents\":true}],\"Events\":{}}");
            phone.OpenTask("Maintenance");
            TaskMenu(phone, "Mnu_Event");
            phone.Sees("Btn_AddEvent");
            // Typing on the event page and adding the event opens the calendar's event editor.
            phone.Type("type Service 1");
            phone.Type("tap Btn_AddEvent");
            phone.Sees("[Calendar] edit event");
            // The event is written into calendars.json under the task's name.
            Assert.Contains("\"Name\": \"Maintenance\"", File.ReadAllText(Path.Combine(phone.DataFolder, "calendars.json")));
            // Until polls for the one UserCalendar row that links cal-1 to Task1.
            phone.Until(() => Count(phone, "select count(*) from UserCalendar where CalendarId = 'cal-1' and EntityId = $p0", Task1) == 1);
        }

        [Fact]
        public void B12_AnOrdersProtocolIsSignedByUserAndCustomerAndSent()
        {
            using var phone = Phone.Start();
            phone.OpenTask("Repair");
            // On the protocol tab, SelectClose is tapped before Add becomes available.
            phone.Type("tap Tab_ProtocolListContentView");
            phone.Sees("Auto_Btn_ProtocolMerge");
            phone.Type("tap " + SelectClose);
            phone.Sees("Auto_Btn_ProtocolAdd");
            phone.Type("tap Auto_Btn_ProtocolAdd");
            phone.Sees("Btn_Continue");
            phone.Type("tap Btn_Continue");
            phone.Sees("Lbl_UseDefaultTemplate");
            phone.Type("tap Lbl_UseDefaultTemplate");
            // Add, Continue and the default template create a protocol; the tabs show again once
            // it is generated, within 120.
            phone.Sees("Tab_AssistantListContentView", 120);
            // The orders protocol menu lists the PDF; in select mode the user signs it.
            TaskMenu(phone, "Mnu_OrdersProtocols");
            phone.Sees("_Filter replacement_Muster.pdf");
            phone.Type("tap " + Select);
            phone.Sees("Auto_Btn_ProtocolSignUser");
            phone.Type("tap Auto_Btn_ProtocolSignUser");
            phone.Sees("[pad] blank");
            // A tap on the blank pad draws a signature before Done; the signed dialog then
            // follows.
            phone.Type("tap Auto_Lbl_SignaturePadPadView");
            phone.Type("tap Auto_Btn_SignaturePadDone");
            phone.Sees("Dlg_OrderProtocolsSigned", 120);
            // Coming back from the contact page while the toast shows, the toast would be navigated to, not the list.
            phone.ToastGone().Type("tap " + SelectClose);
            phone.Sees("Auto_Btn_ProtocolSync");
            // The sync button sends the protocol to the server.
            phone.Type("tap Auto_Btn_ProtocolSync");
            // Until polls for a server attachment of type Protocol whose name ends with the PDF's
            // name.
            phone.Until(() => phone.ServerRows("IndmAttachment").Any(r => (string)r["IndmType"] == "Protocol" && ((string)r["GedmName"]).EndsWith("_Filter replacement_Muster.pdf")));

            phone.Type("tap " + Select);
            // The list reloaded after its sync selects the protocol again.
            phone.Sees("Lbl_ListBarSelected1/1");
            // The customer's signature first needs a contact chosen and confirmed, then the same
            // pad steps.
            phone.Type("tap Auto_Btn_ProtocolSignCustomer");
            phone.Sees("Julia Weber");
            phone.Type("tap Julia Weber");
            phone.Type("tap Auto_Btn_ContactListSelectionContinue");
            phone.Sees("[pad] blank");
            phone.Type("tap Auto_Lbl_SignaturePadPadView");
            phone.Type("tap Auto_Btn_SignaturePadDone");
            phone.Sees("Dlg_OrderProtocolsSigned", 120);
            // Locally there are two signatures, one for each signer, read in name order.
            Assert.Equal(new[] { "Julia Weber", "Max Muster" }, phone.Db("select SignerFullName from LocalSignature order by SignerFullName").Select(r => (string)r[0]));

            // The full sync after the customer's signature sends it to the protocol's one row on the server.
            phone.ToastGone().Sync();
            // Exactly one server attachment matches the file name.
            var protocol = phone.ServerRows("IndmAttachment").Single(r => ((string)r["GedmName"]).EndsWith("_Filter replacement_Muster.pdf"));
            Assert.Equal(new[] { "Julia Weber", "Max Muster" }, phone.ServerRows("IndmSignature").Select(r => (string)r["IndmSignerFullName"]).OrderBy(n => n));
            // Every server signature points to that attachment's id.
            Assert.All(phone.ServerRows("IndmSignature"), r => Assert.Equal((string)protocol["id"], (string)r["IndmAttachmentId"]));
        }

        [Fact]
        public void B13_AssistantsTasksAreSteppedThrough()
        {
            using var phone = Phone.Start();
            // The own task on the assistant's order item gets another status, to tell the two apart.
            phone.OpenTask("Maintenance");
            // Maintenance is rejected, and both editors are then cancelled.
            TaskMenu(phone, "Mnu_RejectTask");
            phone.Sees("Auto_Ent_RejectedTaskEditReason");
            phone.Type("type Auto_Ent_RejectedTaskEditReason Customer not at home");
            phone.Type("tap Btn_RejectTask");
            phone.Sees("(ActivityEditPage)");
            phone.Type("tap Btn_Cancel");
            phone.Sees("(ActivityEditPage)");
            phone.Type("tap Btn_Cancel");
            phone.Sees("(MyTaskTabbedPage)");

            // The assistant tasks list opens from the main menu; the second entry with the
            // assistant's name opens the stepping view.
            phone.Type("menu");
            phone.Sees("Auto_Itm_MainMenuItem_AssistantTasksMenuItem");
            phone.Type("tap Auto_Itm_MainMenuItem_AssistantTasksMenuItem");
            phone.Sees("Anna Berg");
            phone.Type("tap Anna Berg@2");
            // Next and Previous move between the assistant's two tasks, each told apart by its
            // status glyph.
            Assert.Contains("\ue40c", phone.Sees("Auto_Btn_AssistantTaskNext"));  // created
            phone.Type("tap Auto_Btn_AssistantTaskNext");
            phone.Sees("\ue5c9");                                                  // rejected
            phone.Type("tap Auto_Btn_AssistantTaskNext");
            phone.Sees("\ue40c");
            phone.Type("tap Auto_Btn_AssistantTaskPrevious");
            phone.Sees("\ue5c9");
        }

        [Fact]
        public void M1_AboutShowsTheVersionAndTheEnvironment()
        {
            using var phone = Phone.Start(sync: false);
            phone.Type("menu");
            phone.Sees("Auto_Itm_MainMenuItem_AboutMenuItem");
            phone.Type("tap Auto_Itm_MainMenuItem_AboutMenuItem");
            var screen = phone.Sees("Haustechnik");
            // The about page shows the version with the user's name and email.
            Assert.Contains("Lbl_Version\n  2.40.0", screen);
            Assert.Contains("Max Muster\nmax.muster@contoso.example", screen);
            phone.Type("tap Lbl_VersionHistory");
            // The version history lists that version's added entry.
            phone.Sees("[text] 2.40.0\n  [text] Vri_Added\n  [text] •\n  [text] Vri_2_40_0");
        }

        [Fact]
        public void M2_TheInfoReportIsOpenedAndEmailed()
        {
            using var phone = Phone.Start();
            // Offline, the task read on opening stays a pending operation.
            phone.Type("network off");
            phone.OpenTask("Maintenance");
            phone.Type("menu");
            phone.Sees("Auto_Itm_MainMenuItem_InfoMenuItem");
            phone.Type("tap Auto_Itm_MainMenuItem_InfoMenuItem");
            phone.Sees("Btn_Info_EmailReport");
            // Opening the report writes CALLARELInfoReport.txt into the temp folder, and the file
            // holds the user's email.
            phone.Type("tap Btn_Info_OpenReport");
            phone.Sees("CALLARELInfoReport.txt");
            // Emailing logs the subject with the user's email and this file as the attachment.
            var report = Path.Combine(phone.DataFolder, "temp", "CALLARELInfoReport.txt");
            Assert.Contains("max.muster@contoso.example", File.ReadAllText(report));
            phone.Type("tap Btn_Info_EmailReport");
            phone.Sees($"subject: CALLAREL Client info report for max.muster@contoso.example; format: PlainText; attachments: {report}");
            // The operations tab lists the one pending item for the allocation entity.
            phone.Type("tap Hdr_Info_Tab_Operations");
            phone.Sees("IsdmConfirmationServiceResourceAllocation\n  [text] 1\n  [text]  Item(s)");
        }

        [Fact]
        public void T1_TheTestGalleryShowsDialogsAndToasts()
        {
            using var phone = Phone.Start(sync: false);
            phone.Type("menu");
            phone.Sees("Auto_Itm_MainMenuItem_TestUIMenuItem");
            phone.Type("tap Auto_Itm_MainMenuItem_TestUIMenuItem");
            phone.Sees("Test Dialogs");
            phone.Type("tap Test Dialogs");
            phone.Sees("(TestDialogPage)");
            phone.Type("tap Full dialog");
            phone.Sees("ACCEPT");
            phone.Type("tap CANCEL");
            phone.Sees("(TestDialogPage)");
            phone.Type("tap Toast INFO");
            phone.Sees("Operation info");
        }

        [Fact]
        public void T2_ATestRunSavesWorkingTimesAndItsReport()
        {
            using var phone = Phone.Start();
            // The confirmation rows are counted before the run so that only the run's additions
            // are compared.
            var before = Count(phone, "select count(*) from IndmConfirmationObject");
            phone.Type("menu");
            phone.Sees("Auto_Itm_MainMenuItem_LoadTestMenuItem");
            phone.Type("tap Auto_Itm_MainMenuItem_LoadTestMenuItem");
            phone.Sees("Auto_Btn_TestPageStart");
            // A run with a 0.05 period and two cycles processes three allocations and adds exactly
            // three confirmation rows.
            phone.Type("type Auto_Ent_TestParameter_Lbl_Test1ParameterPeriod 0.05");
            phone.Type("type Auto_Ent_TestParameter_Lbl_Test1ParameterNumberOfCycles 2");
            phone.Type("tap Auto_Btn_TestPageStart");
            phone.Sees("Processed resource allocations 3", 120);
            Assert.Equal(before + 3, Count(phone, "select count(*) from IndmConfirmationObject"));
            // The result file may appear after the screen updates, so Until polls the TestResults
            // folder for a TestResult_Test1_ file.
            var results = Path.Combine(phone.DataFolder, "local", Phone.ScopeId, Phone.ClientId, "TestResults");
            phone.Until(() => Directory.Exists(results) && Directory.GetFiles(results, "TestResult_Test1_*.txt").Any());
            phone.Type("tap Auto_Btn_TestPageShowReport");
            phone.Sees("TestResult_Test1_");
        }

        [Fact]
        public void T4_DemoModeListsTheDemoTasksOpensOneAndAnAssistantTaskWithTheirWorkingTimesAndOpensInfo()
        {
            using var phone = Phone.Start(sync: false);
            phone.Type("tap Auto_Itm_HomePageItem_SettingsMenuItem");
            phone.Sees("(SettingsPage)");
            phone.Type("tap Lbl_SettingsTitle_General");
            phone.Sees("(SettingsGeneralPage)");
            // Demo mode is switched on in the general settings; confirming it closes the app.
            phone.Type("tap Auto_Btn_SettingsDemoMode");
            phone.Sees("Dlg_DemoModeQuestion");
            phone.Type("tap Dlg_Yes");
            phone.Sees("[App] closed");

            // The demo login (John Doe, the demo scope and client); the demo menu's items answer to their texts.
            phone.StartAgain().Sees("Btn_Login", 120);
            // After the restart, login and continue reach the home page with demo data.
            phone.Type("tap Btn_Login");
            phone.Sees("Btn_Continue");
            phone.Type("tap Btn_Continue");
            phone.Sees("(HomePage)");
            // The demo task list shows its items bar, and Maintenance opens its tabbed page.
            phone.Type("tap Mnu_MyTasks");
            phone.Sees("Lbl_ListBarItems3");
            phone.Type("tap Maintenance");
            Assert.Contains("(MyTaskTabbedPage)", phone.Sees("Installation Cutter"));
            phone.Type("menu");
            phone.Sees("Mnu_AssistantTasks");
            phone.Type("tap Mnu_AssistantTasks");
            phone.Sees("Carl von Bahnhof");
            // The second Maintenance entry in the assistant tasks list opens the assistant task
            // page.
            phone.Type("tap Maintenance@2");
            Assert.Contains("(AssistantTaskTabbedPage)", phone.Sees("Do the check-up"));
            phone.Type("menu");
            phone.Sees("Mnu_Info");
            // The info page shows the current environment.
            phone.Type("tap Mnu_Info");
            phone.Sees("Current Environment");
        }
    }
}
