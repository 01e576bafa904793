/*
 * Drives the app through a Phone harness with typed "tap" and "type" commands and checks what each
 * screen prints. It then reads the phone's local database with Db, and the server's rows with
 * ServerRows after Sync, to check that each change reached both sides. Every test starts its own
 * Phone in a using block, opens the seeded Maintenance task through OpenMaintenance and builds its
 * data with helpers such as AddWorkingTime, SelectOneWorkingTime and PickCopyDates. Waits on
 * background work go through Until, with SeesNo and the Stock and IsDone queries as its
 * conditions.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using CALLAREL.Servers;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Jobs.Tests
{
    // Jobs C (working time, expenses) and D (materials, service codes, checklists): the README try behind the licence
    // check, on the seed's task "Maintenance" (resource allocation RA-1).
    public class GroupCDTests
    {
        /// <summary>
        /// Allocation id of the task every test opens; local and server confirmation rows are
        /// matched against it through IndmActualResourceAllocationId.
        /// </summary>
        private const string Maintenance = "d3000000-0000-4000-8000-000000000001";
        /// <summary>
        /// Allocation id on which C8 expects a transferred entry to arrive after sync; no test
        /// opens this task directly.
        /// </summary>
        private const string AnnasMaintenance = "d3000000-0000-4000-8000-000000000003";

        [Fact]
        public void C1_ListsGroupsAndShowsTheTimesInTheChosenZone()
        {
            using var phone = Phone.Start();
            // Time zone support is a setting of the servers: switched on there, the app takes it with its defaults.
            phone.ServerAppSetting("IsTimezoneSupportEnabled", "Time zones", 3, "true");
            phone.Type("menu");
            phone.Type("tap Auto_Itm_MainMenuItem_SettingsMenuItem");
            phone.Sees("Auto_Btn_SettingsRestoreDefaults");
            phone.Type("tap Auto_Btn_SettingsRestoreDefaults");
            phone.Sees("Dlg_RestoreDefaultSettingsQuestion");
            phone.Type("tap Dlg_OK");
            phone.Sees("(SettingsPage)");
            // The reset reads the servers' settings in the background; the working-time settings show when it is through.
            phone.Until(() =>
            {
                phone.Type("tap Lbl_SettingsTitle_WorkingTime");
                var on = phone.Sees("(SettingsWorkingTimePage)").Contains("Lbl_SettingsEnableTimezoneSupportInfoOn");
                // Going back each round leaves the settings page showing, so the next round's tap
                // finds the working-time title again; the loop gives up after 60 seconds.
                phone.Type("back");
                phone.Sees("(SettingsPage)");
                return on;
            }, "time zone support is on", 60);

            // The side menu stays open, so OpenMaintenance gets the side menu's My tasks item
            // instead of its home page default.
            phone.Type("menu");
            phone.Sees("(side menu; 'menu' closes it)");
            OpenMaintenance(phone, "Auto_Itm_MainMenuItem_MyTasksMenuItem");
            AddWorkingTime(phone, "08:00", "10:00");
            var screen = phone.Screen;
            // Takes the item number in front of the Berlin entry in the time zone list, e.g. a
            // line "7) ... (Berlin)" yields "7", which the next command types into the combo box.
            var berlin = Regex.Match(screen, @"(\d+)\) [^,]*\(Berlin\)").Groups[1].Value;
            var zone = TimeZoneInfo.FindSystemTimeZoneById("Europe/Berlin");
            // The expected times are today's 08:00 on this machine's clock converted to Berlin
            // time. On a host already running in Berlin time the list keeps showing 08:00 - 10:00;
            // elsewhere both ends shift by the same offset.
            var start = TimeZoneInfo.ConvertTime(new DateTimeOffset(DateTime.Today.AddHours(8)), zone);
            phone.Type($"type Auto_Cmb_WorkingTimesTimeZone@2 {berlin}");
            phone.Sees($"{start:HH:mm} - {start.AddHours(2):HH:mm}");

            // Grouped by date, then collapsed and expanded again.
            phone.Type("tap \ue53b");
            // The group header is today's date as two-digit month, two-digit day and four-digit
            // year in the invariant culture, whatever the host culture is.
            phone.Sees($"[text] {DateTime.Today.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture)}  #Auto_Viw_WorkingTimesList");
            phone.Type("tap \ue8d5");
            // Collapsing the date group hides every status item, checked by waiting until no
            // status id prefix is left on screen; the second tap expands the group again.
            SeesNo(phone, "Auto_Itm_WorkingTimeStatus_");
            phone.Type("tap \ue8d5");
            phone.Sees("Auto_Itm_WorkingTimeStatus_");

            // After sync the server must hold a confirmation row on the Maintenance allocation,
            // which shows that the entry added above left the phone.
            phone.Sync();
            Assert.Contains(phone.ServerRows("IndmConfirmationObject"), r => (string)r["IndmActualResourceAllocationId"] == Maintenance);
        }

        [Fact]
        public void C2_FiltersWorkingTimesByKindOfWork()
        {
            using var phone = Phone.Start();
            OpenMaintenance(phone);
            AddWorkingTime(phone, "08:00", "10:00");
            phone.Type("tap \uef4f");
            phone.Sees("(WorkingTimeFilterPage)");
            phone.Type("tap Auto_Btn_FilterApply");
            // Apply stays disabled while the filter has no name.
            phone.Sees("('Auto_Btn_FilterApply' is disabled)");
            phone.Type("type Auto_Ent_FilterName Arrivals");
            phone.Sees("[entry] Arrivals");
            // Only the Arrival kind is ticked, so the entry added above, saved without a kind of
            // work being picked, is expected to drop out of the list.
            phone.Type("tap IndmKindOfWork_Arrival");
            phone.Type("tap Auto_Btn_FilterApply");
            phone.Sees("(MyTaskTabbedPage)");
            SeesNo(phone, "08:00 - 10:00");
            // The filter is stored in the local database, and its active flag is compared as a
            // long.
            Assert.Equal(1L, phone.Db("select IsActive from LocalEntityFilter where FilterName = 'Arrivals'")[0][0]);

            phone.Type("tap \uef4f");
            phone.Sees("(WorkingTimeFilterPage)");
            // Deactivating the filter, not deleting it, brings the hidden entry back.
            phone.Type("tap Auto_Btn_FilterDeactivate");
            phone.Sees("08:00 - 10:00");
        }

        [Fact]
        public void C3_AddsAndEditsAWorkingTimeAndRefusesAnEndBeforeItsStart()
        {
            using var phone = Phone.Start();
            OpenMaintenance(phone);
            phone.Type("tap Auto_Btn_WorkingTimeAdd");
            phone.Sees("(WorkingTimeEditPage)");
            phone.Type("type Auto_Tim_WorkingTimeStart 08:00");
            phone.Sees("[time] 08:00:00");
            // An end before the start raises the validation message and disables Save; typing a
            // later end clears both.
            phone.Type("type Auto_Tim_WorkingTimeEnd 07:00");
            phone.Sees("Vld_WorkingTimeEndIsLowerThanStart");
            phone.Type("tap Btn_Save");
            phone.Sees("('Btn_Save' is disabled)");
            phone.Type("type Auto_Tim_WorkingTimeEnd 10:00");
            // From 08:00 to 10:00 the page derives a duration of 2 h 0 m.
            phone.Sees("[entry] 2 h 0 m");
            // The duration as the page writes it moves the end.
            phone.Type("type Auto_Ent_WorkingTimeDuration 2 h 30 m");
            phone.Sees("[time] 10:30:00");
            phone.Type("tap Btn_Save");
            phone.Sees("08:00 - 10:30");

            // Enters the selection mode, in which tapping a row opens its editor.
            phone.Type("tap \ue3c6");
            phone.Sees("\ue162");
            phone.Type("tap 08:00 - 10:30");
            phone.Sees("(WorkingTimeEditPage)");
            phone.Type("type Auto_Pic_WorkingTimeKindOfWork Arrival");
            phone.Sees("= Arrival");
            phone.Type("tap Btn_Save");
            phone.Sees("IndmKindOfWork_Arrival");
            // The stored volume 9000 is 2 h 30 m counted in seconds (2.5 × 3600), so the duration
            // edit reached the database, not just the screen.
            var row = phone.Db("select id, IndmVolume from IndmConfirmationObject where IndmActualResourceAllocationId = $p0 and IndmKindOfWork = 'Arrival'", Maintenance).Single();
            Assert.Equal(9000.0, Convert.ToDouble(row[1]));

            phone.Sync();
            // The kind of work changed after the first save must also reach the server row with
            // the same id.
            Assert.Equal("Arrival", (string)phone.ServerRows("IndmConfirmationObject").Single(r => (string)r["id"] == (string)row[0])["IndmKindOfWork"]);
        }

        [Fact]
        public void C4_EndsAStartedTimeWhenItsStatusIsTapped()
        {
            using var phone = Phone.Start();
            OpenMaintenance(phone);
            phone.Type("tap Auto_Btn_WorkingTimeAdd");
            phone.Sees("(WorkingTimeEditPage)");
            // Only a start is given, so the entry is saved open with no end and is listed as
            // "00:00 - ".
            phone.Type("type Auto_Tim_WorkingTimeStart 00:00");
            phone.Sees("[time] 00:00:00");
            phone.Type("tap Btn_Save");
            phone.Sees("00:00 - ");
            // Single requires exactly one open entry on the task; its id names the status item
            // whose glyph is checked before and after the tap.
            var id = (string)phone.Db("select id from IndmConfirmationObject where IndmActualResourceAllocationId = $p0 and IndmEnd is null", Maintenance).Single()[0];
            phone.Sees("\ue8b5  #Auto_Itm_WorkingTimeStatus_" + id);

            phone.Type("tap Auto_Itm_WorkingTimeStatus_" + id);
            phone.Sees("\ue86c  #Auto_Itm_WorkingTimeStatus_" + id);
            // Tapping the status writes an end locally; the database reports a missing value as
            // DBNull, so any other value means an end was set.
            Assert.NotEqual(DBNull.Value, phone.Db("select IndmEnd from IndmConfirmationObject where id = $p0", id).Single()[0]);

            phone.Sync();
            Assert.NotNull((string)phone.ServerRows("IndmConfirmationObject").Single(r => (string)r["id"] == id)["IndmEnd"]);
        }

        [Fact]
        public void C5_DeletesAWorkingTimeAfterAsking()
        {
            using var phone = Phone.Start();
            OpenMaintenance(phone);
            AddWorkingTime(phone, "08:00", "10:00");
            // Syncing first puts the row on the server so that the later sync has a row to mark;
            // Single below fails unless the server holds exactly one row for the task.
            phone.Sync();
            SelectOneWorkingTime(phone, "08:00 - 10:00");
            phone.Type("tap Auto_Btn_ServiceCodeDelete");
            phone.Sees("Dlg_DeleteSelected");
            // Cancelling the dialog keeps the one row selected.
            phone.Type("tap Btn_Cancel");
            phone.Sees("Lbl_ListBarSelected1/1");
            phone.Type("tap Auto_Btn_ServiceCodeDelete");
            phone.Sees("Dlg_DeleteSelected");
            phone.Type("tap Dlg_Delete");
            phone.Sees("Lbl_ListBarNoItems");
            // Locally the row is gone, but on the server the same row stays and carries a deleted
            // flag set to true.
            Assert.Empty(phone.Db("select id from IndmConfirmationObject where IndmActualResourceAllocationId = $p0", Maintenance));

            phone.Sync();
            Assert.True((bool)phone.ServerRows("IndmConfirmationObject").Single(r => (string)r["IndmActualResourceAllocationId"] == Maintenance)["deleted"]);
        }

        [Fact]
        public void C6_CopiesOneEntryToOtherDays()
        {
            using var phone = Phone.Start();
            OpenMaintenance(phone);
            AddWorkingTime(phone, "08:00", "10:00");
            SelectOneWorkingTime(phone, "08:00 - 10:00");
            phone.Type("tap Auto_Btn_WorkingTimeCopy");
            phone.Sees("(CopySingleWorkingTimePage)");
            phone.Type("tap Btn_Copy_UpperCase");
            // Copy is disabled until both days are picked.
            phone.Sees("('Btn_Copy_UpperCase' is disabled)");
            // With the first day alone the copy still waits for the last.
            PickCopyDates(phone, 2, 3, () => phone.Type("tap Btn_Copy_UpperCase").Sees("('Btn_Copy_UpperCase' is disabled)"));
            // Days two and three after today each get a copy, so the task ends with 3 entries: the
            // original plus 2 copies.
            phone.Type("tap Btn_Copy_UpperCase");
            phone.Sees("Lbl_ListBarItems3");
            Assert.Equal(3L, phone.Db("select count(*) from IndmConfirmationObject where IndmActualResourceAllocationId = $p0", Maintenance)[0][0]);
        }

        [Fact]
        public void C7_CopiesTheSelectedEntriesOverADateRange()
        {
            using var phone = Phone.Start();
            OpenMaintenance(phone);
            AddWorkingTime(phone, "08:00", "10:00");
            AddWorkingTime(phone, "10:30", "11:00");
            phone.Type("tap \ue3c6");
            phone.Sees("\ue162");
            // This tap selects both entries, as the 2/2 count shows.
            phone.Type("tap \ue162");
            phone.Sees("Lbl_ListBarSelected2/2");
            phone.Type("tap Auto_Btn_WorkingTimeCopy");
            phone.Sees("(CopyWorkingTimePage)");
            PickCopyDates(phone, 5, 6);
            // Both entries copied to days five and six after today give 2 + 2 × 2 = 6 rows on the
            // task.
            phone.Type("tap Btn_Copy_UpperCase");
            phone.Sees("Dlg_CopiesCreated");
            Assert.Equal(6L, phone.Db("select count(*) from IndmConfirmationObject where IndmActualResourceAllocationId = $p0", Maintenance)[0][0]);
        }

        [Fact]
        public void C8_TransfersAnEntryToAnAssistantsTask()
        {
            using var phone = Phone.Start();
            OpenMaintenance(phone);
            AddWorkingTime(phone, "08:00", "10:00");
            SelectOneWorkingTime(phone, "08:00 - 10:00");
            phone.Type("tap Auto_Btn_TransferWorkTime");
            phone.Sees("(TransferWorkingTimePage)");
            // Copy stays disabled until a colleague is picked from the list.
            phone.Type("tap Btn_Copy_UpperCase");
            phone.Sees("('Btn_Copy_UpperCase' is disabled)");
            phone.Type("tap Anna Berg");
            phone.Sees("Lbl_ListBarSelected1/1");
            phone.Type("tap Btn_Copy_UpperCase");
            phone.Sees("Dlg_CopiesCreated");
            phone.Type("tap Btn_OK");
            phone.Sees("(MyTaskTabbedPage)");

            phone.Sync();
            // The transfer shows on the server as a row on the second allocation, not on the one
            // that was opened.
            Assert.Contains(phone.ServerRows("IndmConfirmationObject"), r => (string)r["IndmActualResourceAllocationId"] == AnnasMaintenance);
        }

        [Fact]
        public void C9_RecordsAnExpenseWithAReceipt()
        {
            using var phone = Phone.Start();
            OpenMaintenance(phone);
            AddWorkingTime(phone, "08:00", "10:00");
            phone.Type("tap \ue3c6");
            phone.Sees("\ue162");
            phone.Type("tap 08:00 - 10:00");
            phone.Sees("(WorkingTimeEditPage)");
            phone.Type("tap \ue3c9");
            phone.Sees("(ExpenseListPage)");
            // Closes the selection bar the list opens with, as in OpenMaintenance, so the add
            // button can be reached.
            phone.Type("tap \ue5cd");
            phone.Type("tap Auto_Btn_ExpenseAdd");
            phone.Sees("(ExpenseEditPage)");
            // Save waits for a title and a price.
            phone.Type("tap Btn_Save");
            phone.Sees("('Btn_Save' is disabled)");
            phone.Type("type Auto_Ent_ExpenseEditTitle Taxi");
            phone.Sees("[entry] Taxi");
            phone.Type("type Auto_Ent_ExpensePrice 12.5");
            phone.Sees("[entry] 12.5");
            phone.Type("type Parking 1");
            phone.Sees("= Parking");
            phone.Type("tap \ue3c9");
            phone.Sees("(AttachmentListPage)");
            phone.Type("tap \ue5cd");
            phone.Type("tap Auto_Btn_AttachmentListViewTakePhoto");
            // The taken photo is listed with its size in KB.
            phone.Sees(" KB");
            phone.Type("back");
            phone.Sees("(ExpenseEditPage)");
            phone.Type("tap Btn_Save");
            // The price typed as 12.5 is listed with two decimals, 12.50.
            phone.Sees("12.50");
            phone.Type("back");
            phone.Sees("(WorkingTimeEditPage)");
            // Cancelling the working time does not undo the saved expense: its cost row still
            // reaches the server.
            phone.Type("tap Btn_Cancel");
            phone.Sees("(MyTaskTabbedPage)");

            phone.Sync();
            var cost = phone.ServerRows("IndmConfirmationCost").Single();
            Assert.Equal(12.5m, (decimal)cost["IndmCosts"]);
            // The receipt counts as uploaded when its CloudStatus is 1; the last path segment of
            // its URL must match the end of a blob key on the server.
            var receipt = phone.Db("select OnlineStorageUrl from LocalAttachment where ExpenseId = $p0 and CloudStatus = 1", (string)cost["id"]).Single();
            Assert.Contains(phone.Server.Blobs.Keys, k => k.EndsWith(((string)receipt[0]).Split('/').Last()));
        }

        [Fact]
        public void D1_BooksConfirmsScansAndDeletesMaterialsAndSyncsTheStock()
        {
            // The start passes a setting that names the code a scan returns; the scan step below
            // relies on that code matching a single material.
            using var phone = Phone.Start(true, "CALLAREL_SCAN_CODE=MAT-S32");
            // The server row is changed while holding phone.Server.Sync, so no other code locking
            // that object sees it half written; the stock sync below is expected to bring Rack 3
            // to this 9.
            lock (phone.Server.Sync)
            {
                var row = phone.Server.Partitions[ServerState.PartitionKey(Phone.ScopeId, Phone.ClientId)]["IsdmConfigurationMaterialAllocation"]["b2000000-0000-4000-8000-000000000003"];
                row["IndmQuantity"] = 9;
                phone.Server.Stamp(row, false);
            }

            OpenMaintenance(phone);
            phone.Type("tap Tab_MaterialListContentView");
            phone.Sees("Seal ring 32 mm");
            phone.Type("tap \ue5cd");
            // Confirming the planned material removes it from the planned list and leaves Shelf B
            // at 10.
            phone.Type("tap Auto_Itm_MaterialConfirmImg_d9000000-0000-4000-8000-000000000002");
            SeesNo(phone, "Auto_Itm_Material_d9000000-0000-4000-8000-000000000002");
            Assert.Equal(10.0, Stock(phone, "Shelf B"));

            // The editor's menu syncs the stock; a picked batch narrows the warehouses to its own.
            phone.Type("tap Btn_Add");
            phone.Sees("(MaterialEditPage)");
            phone.Type("tap Auto_Btn_MaterialEditMenu");
            phone.Sees("(MenuPopupView)");
            phone.Type("tap Btn_SyncMaterialAllocations");
            // Polls until the local stock of Rack 3 shows the server's 9.
            phone.Until(() => Stock(phone, "Rack 3") == 9, "the stock synced");
            // Material item 1 and batch item 2 (B-200) are picked by position; with that batch
            // only Rack 3, holding 9 pieces, is offered.
            phone.Type("type Auto_Cmb_MaterialEditMaterial@2 1");
            phone.Sees("Auto_Btn_MaterialEditContinue");
            phone.Type("type Auto_Cmb_MaterialEditBatchAdd@2 2");
            phone.Sees("items: 1) Main store.Rack 3 - 9 Piece  #Auto_Cmb_MaterialEditWarehouseAdd");
            // Erasing the batch and the warehouse offers every batch again; the batch is picked again.
            phone.Type("type Auto_Cmb_MaterialEditBatchAdd");
            phone.Type("type Auto_Cmb_MaterialEditWarehouseAdd");
            phone.Sees("items: 1) B-100 - 5 Piece, 2) B-200 - 9 Piece  #Auto_Cmb_MaterialEditBatchAdd");
            phone.Type("type Auto_Cmb_MaterialEditBatchAdd@2 2");
            phone.Sees("items: 1) Main store.Rack 3 - 9 Piece  #Auto_Cmb_MaterialEditWarehouseAdd");
            phone.Type("tap Auto_Btn_MaterialEditContinue");
            phone.Sees("Auto_Ent_MaterialEditVolume");
            // Ten pieces exceed the 9 in stock, so saving asks first; answering No keeps the
            // editor open for a smaller volume.
            phone.Type("type Auto_Ent_MaterialEditVolume 10");
            phone.Sees("[entry] 10 (");
            phone.Type("tap Auto_Btn_MaterialEditSave");
            phone.Sees("Msg_UsedVolumeIsHigherThanStockVolume");
            phone.Type("tap Dlg_No");
            phone.Sees("(MaterialEditPage)");
            phone.Type("type Auto_Ent_MaterialEditVolume 3");
            phone.Sees("[entry] 3 (");
            phone.Type("tap Auto_Btn_MaterialEditSave");
            phone.Sees("Filter cartridge F-20");
            // Booking 3 from Rack 3 leaves 9 − 3 = 6, and the confirmation keeps batch B-200.
            Assert.Equal(6.0, Stock(phone, "Rack 3"));
            Assert.Equal("B-200", phone.Db("select IndmBatchNumber from IndmConfirmationMaterial where IndmObjectType = 'Actual' and IndmMaterialId = $p0", "b1000000-0000-4000-8000-000000000001").Single()[0]);

            // A single scanned material opens the editor at once.
            phone.Type("tap Btn_ScanQr");
            phone.Sees("Auto_Ent_MaterialEditVolume");
            phone.Type("type Auto_Ent_MaterialEditVolume 1");
            phone.Sees("[entry] 1 (");
            phone.Type("tap Auto_Btn_MaterialEditSave");
            phone.Sees("(MyTaskTabbedPage)");
            // There are now three actual materials: the confirmed one, the booked B-200 one and
            // the scanned one.
            Assert.Equal(3L, phone.Db("select count(*) from IndmConfirmationMaterial where IndmObjectType = 'Actual'")[0][0]);
            phone.Sync();
            // Rows without a deleted flag count as live, since a missing flag is not true.
            Assert.Equal(3, phone.ServerRows("IndmConfirmationMaterial").Count(r => (string)r["IndmObjectType"] == "Actual" && r["deleted"]?.Value<bool>() != true));

            // Deleting the confirmed materials returns their stock.
            phone.Type("tap \ue3c6");
            phone.Sees("\ue162");
            phone.Type("tap \ue162");
            phone.Sees("Lbl_ListBarSelected3/3");
            // Deleting all three returns their stock: Rack 3 is back to 6 + 3 = 9, and Shelf B
            // rises from 10 to 12.
            phone.Type("tap \ue872");
            SeesNo(phone, "Filter cartridge F-20");
            Assert.Equal(12.0, Stock(phone, "Shelf B"));
            Assert.Equal(9.0, Stock(phone, "Rack 3"));
        }

        [Fact]
        public void D2_DeletesAndAddsServiceCodesAndRefusesAnEmptyCode()
        {
            using var phone = Phone.Start();
            OpenMaintenance(phone);
            phone.Type("tap Tab_ServiceCodeListContentView");
            phone.Sees("E101 Pressure loss");
            // The seeded list holds one code, selected here as 1/1.
            phone.Type("tap \ue162");
            phone.Sees("Lbl_ListBarSelected1/1");
            phone.Type("tap Auto_Btn_ServiceCodeDelete");
            phone.Sees("Dlg_DeleteSelected");
            phone.Type("tap Dlg_Delete");
            phone.Sees("Lbl_ListBarNoItems");

            phone.Type("tap \ue5cd");
            phone.Type("tap Auto_Btn_ServiceCodeAdd");
            phone.Sees("(ServiceCodeEditPage)");
            // Save stays disabled until a code is picked.
            phone.Type("tap Auto_Btn_ServiceCodeItemEditSave");
            phone.Sees("('Auto_Btn_ServiceCodeItemEditSave' is disabled)");
            // Picking the fourth code type narrows the offered codes to one, which the
            // autocomplete then picks.
            phone.Type("type Auto_Pck_ServiceCodeItemEditServiceCodeType 4");
            phone.Sees("1) R205 - R205 Seal replaced");
            phone.Type("type Auto_Acp_ServiceCodeServiceCodes@2 1");
            phone.Sees("= R205 - R205 Seal replaced");
            phone.Type("tap Auto_Btn_ServiceCodeItemEditSave");
            phone.Sees("R205 Seal replaced  #Auto_Itm_ServiceCode_");

            phone.Sync();
            var rows = phone.ServerRows("IndmConfirmationServiceCodeItem");
            // On the server the seeded code row is kept with its deleted flag set, next to a new
            // row for the added code.
            Assert.True((bool)rows.Single(r => (string)r["id"] == "d8000000-0000-4000-8000-000000000001")["deleted"]);
            Assert.Contains(rows, r => (string)r["IndmServiceCodeId"] == "b3000000-0000-4000-8000-000000000002");
        }

        [Fact]
        public void D3_WorksThroughTheChecklistAndRefusesAMandatoryItemWithoutValue()
        {
            using var phone = Phone.Start();
            OpenMaintenance(phone);
            phone.Type("tap Tab_CheckListContentView");
            phone.Sees("Measurements");
            // The group's confirm leaves the mandatory measurement without value undone.
            phone.Type("tap \ue92d");
            phone.Sees("\ue86c");
            // The group's confirm is written in the background, so the check polls the database.
            phone.Until(() => IsDone(phone, "Inspection") == 1L, "the inspection is done");
            Assert.Equal(0L, IsDone(phone, "Measurements"));

            phone.Type("tap Measurements");
            phone.Sees("(CheckListRotatorPage)");
            // Save needs a value first.
            phone.Type("tap Auto_Btn_CheckListRotatorSave");
            phone.Sees("('Auto_Btn_CheckListRotatorSave' is disabled)");
            phone.Type("type Auto_Ent_CheckListRotatorValue 4.2");
            phone.Sees("[entry] 4.2");
            phone.Type("tap \ue3c6");
            phone.Sees("\ue834");
            // Once a value is given, the measurement counts as done.
            phone.Until(() => IsDone(phone, "Measurements") == 1L, "the measurement is done");

            // The safety check gets its answer, a note and a photo; the next item saves it.
            phone.Type("tap \ue5cb");
            phone.Sees("2 / 3");
            phone.Type("tap \ue5cb");
            phone.Sees("1 / 3");
            phone.Type("tap Lbl_SwitchAccomplishedTrue");
            phone.Type("type Auto_Edt_CheckListRotatorNote valve ok");
            phone.Sees("[entry] valve ok");
            phone.Type("tap Auto_Btn_CheckListRotatorTakePhoto");
            phone.Sees("[Camera] captured");
            phone.Type("tap \ue5cc");
            phone.Sees("2 / 3");
            // The safety item is only written when the rotator moves on, so the check polls for
            // both the note and the accomplished flag.
            phone.Until(() => phone.Db("select IndmNote, IndmIsAccomplished from IndmConfirmationChecklistItem where IndmHeaderLine = 'Safety' and IndmIsDone = 1")
                .Any(r => (string)r[0] == "valve ok" && (long)r[1] == 1L), "the safety check is saved");

            phone.Type("back");
            phone.Sees("(MyTaskTabbedPage)");
            phone.Sync();
            // Every server checklist item must be done after sync, the mandatory measurement
            // included.
            Assert.All(phone.ServerRows("IndmConfirmationChecklistItem"), r => Assert.True((bool)r["IndmIsDone"]));
            // The photo of the checklist item counts as uploaded at CloudStatus 1 and must match a
            // server blob by the last segment of its URL.
            var photo = phone.Db("select OnlineStorageUrl from LocalAttachment where CheckListItemId = 'd6000000-0000-4000-8000-000000000001' and CloudStatus = 1").Single();
            Assert.Contains(phone.Server.Blobs.Keys, k => k.EndsWith(((string)photo[0]).Split('/').Last()));
        }

        /// <summary>
        /// Opens the Maintenance task from the home page by default; a caller with the side menu
        /// open passes the menu's item instead. It returns once the add button shows.
        /// </summary>
        private static void OpenMaintenance(Phone phone, string myTasks = "Auto_Itm_HomePageItem_MyTasksMenuItem")
        {
            phone.OpenTask("Maintenance", myTasks);
            // Lists open with their selection bar: closing it shows the add buttons.
            phone.Type("tap \ue5cd");
            phone.Sees("Auto_Btn_WorkingTimeAdd");
        }

        /// <summary>
        /// Adds a closed entry from two 24-hour HH:mm times; the editor echoes each time with
        /// seconds appended, and the list row then reads "start - end".
        /// </summary>
        private static void AddWorkingTime(Phone phone, string start, string end)
        {
            phone.Type("tap Auto_Btn_WorkingTimeAdd");
            phone.Sees("(WorkingTimeEditPage)");
            phone.Type("type Auto_Tim_WorkingTimeStart " + start);
            phone.Sees($"[time] {start}:00");
            phone.Type("type Auto_Tim_WorkingTimeEnd " + end);
            phone.Sees($"[time] {end}:00");
            phone.Type("tap Btn_Save");
            phone.Sees($"{start} - {end}");
        }

        /// <summary>In the selection mode a tapped row opens its editor and stays selected when the editor is left.</summary>
        private static void SelectOneWorkingTime(Phone phone, string row)
        {
            phone.Type("tap \ue3c6");
            phone.Type("tap " + row);
            phone.Sees("(WorkingTimeEditPage)");
            phone.Type("tap Btn_Cancel");
            // The open total after the slash accepts any count, since other entries may be listed
            // as well.
            phone.Sees("Lbl_ListBarSelected1/");
        }

        /// <summary>Picks the copy's first and last day, days after today, in the calendar pickers.</summary>
        private static void PickCopyDates(Phone phone, int first, int last, Action firstDayOnly = null)
        {
            // Days are written month first with the invariant culture, matching the text the
            // pickers show.
            string Day(int days) => DateTime.Today.AddDays(days).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
            // An unset date picker shows DateTime's minimum, 1/1/0001; tapping that text opens the
            // calendar.
            phone.Type("tap 1/1/0001");
            phone.Sees("Btn_Today");
            phone.Type($"type 01/01/1900 {Day(first)}");
            var firstDay = phone.Sees("[text] " + Day(first));
            // Callers can check the state while only the first day is set, as C6 does for the
            // disabled Copy button.
            firstDayOnly?.Invoke();
            // The last day is still empty, or it took the first day (the multi-day copy clamps it to the first day).
            phone.Type(firstDay.Contains("1/1/0001") ? "tap 1/1/0001" : $"tap {Day(first)}@2");
            phone.Sees("Btn_Today");
            // The last picker now starts from the first day, so that is the text typed over.
            phone.Type($"type {Day(first)} {Day(last)}");
            phone.Sees("[text] " + Day(last));
        }

        /// <summary>
        /// Sums every allocation row at the warehouse detail, so batches held at the same place add
        /// up; with no rows the sum is null, and the conversion of DBNull throws.
        /// </summary>
        private static double Stock(Phone phone, string detail)
            => Convert.ToDouble(phone.Db("select sum(IndmQuantity) from IsdmConfigurationMaterialAllocation where IndmWarehouseDetail = $p0", detail)[0][0]);

        /// <summary>
        /// Single throws unless exactly one checklist row carries the header line; the flag comes
        /// back as a long, 0 or 1.
        /// </summary>
        private static long IsDone(Phone phone, string item)
            => (long)phone.Db("select IndmIsDone from IndmConfirmationChecklistItem where IndmHeaderLine = $p0", item).Single()[0];

        /// <summary>Waits until the screen printed last no longer shows the text.</summary>
        private static void SeesNo(Phone phone, string text, int seconds = 30)
            => phone.Until(() => !phone.Screen.Contains(text, StringComparison.Ordinal), $"the screen still shows '{text}'", seconds);

    }
}
