using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using CALLAREL.Servers;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Jobs.Tests
{
    // Jobs J (communication: service requests, activities) and K (attendance: time clock, vacations).
    public class GroupJKTests
    {
        // The list action bars' glyph buttons.
        private const string CloseSelection = "tap \ue5cd";
        private const string OpenSelection = "tap \ue3c6";
        private const string SelectAll = "tap \ue162";
        private const string OpenFilter = "tap \uef4f";
        /// <summary>
        /// Automation id of one customer entry in the customer search popup; NewRequest taps it to
        /// pick that customer with its id.
        /// </summary>
        private const string Mustermann = "Auto_Itm_ContactLabel_c1000000-0000-4000-8000-000000000001";

        [Fact]
        public void J1_HubOpensServiceRequestsAndActivities()
        {
            // Start with its defaults also turns the network on and runs a full sync, so the
            // seeded request and activity are already listed.
            using var phone = Phone.Start();
            Do(phone, "tap Auto_Itm_HomePageItem_CommunicationMenuItem", "(CommunicationPage)");
            // The seeded request's topic appearing shows that the list has loaded the synced data.
            Do(phone, "tap Auto_Itm_CommunicationPageItem_ServiceRequestMenuItem", "Replace worn seal");
            Do(phone, "back", "(CommunicationPage)");
            // Do returns the last printed screen, so the page name is checked on the screen where
            // the seeded activity showed.
            Assert.Contains("(ActivityListPage)", Do(phone, "tap Auto_Itm_CommunicationPageItem_ActivityMenuItem", "Call back about the replacement quote"));
        }

        [Fact]
        public void J2_FiltersDeletesAndSendsServiceRequests()
        {
            using var phone = Phone.Start();
            OpenServiceRequests(phone);
            // Three requests are saved, so with the seeded one the list holds four; the selection
            // counts 1/4 and later 1/3 depend on this.
            foreach (var topic in new[] { "Pump check", "Drop me", "Valve check" })
            {
                NewRequest(phone, topic);
                // Saving goes back to the list, which prints the saved topic with the list item's
                // automation id.
                Do(phone, "tap Btn_Save", topic + "  #Auto_Itm_ServiceRequest");
            }

            Do(phone, OpenFilter, "(ServiceRequestFilterPage)");
            // The filter is named and then limited to the Created status, so the three new drafts
            // stay and the seeded request drops out.
            Do(phone, "type Auto_Ent_FilterServiceRequestName Drafts", "Drafts ()");
            // No text is awaited for the status tap; the Apply step below waits for the list page
            // instead.
            phone.Type("tap IndmServiceRequestStatus_Created");
            var drafts = Do(phone, "tap Auto_Btn_FilterServiceRequestApply", "(ServiceRequestListPage)");
            Assert.Contains("Drop me", drafts);
            Assert.DoesNotContain("Replace worn seal", drafts);
            Do(phone, OpenFilter, "(ServiceRequestFilterPage)");
            // Deactivating the filter brings the seeded request back, so all four are listed
            // again.
            Do(phone, "tap Auto_Btn_FilterServiceRequestDeactivate", "Replace worn seal");

            // With the selection bar closed a tap selects one request; the bar's Delete and Send act on it.
            Do(phone, "tap Drop me", "Lbl_ListBarSelected1/4");
            Do(phone, OpenSelection, "Auto_Btn_ServiceRequestDelete");
            phone.Type("tap Auto_Btn_ServiceRequestDelete");
            // The deletion is checked in the local DB and polled, because the list deletes in the
            // background.
            phone.Until(() => phone.Db("select id from IsdmServiceRequest where GedmName = 'Drop me'").Count == 0);
            Do(phone, CloseSelection, "Auto_Btn_ServiceRequestAdd");
            Do(phone, "tap Pump check", "Lbl_ListBarSelected1/3");
            Do(phone, OpenSelection, "Auto_Btn_ServiceRequestSend");
            phone.Type("tap Auto_Btn_ServiceRequestSend");
            // Request is null until the sent row has reached the servers, so the poll uses the
            // null-conditional.
            phone.Until(() => (string)Request(phone, "Pump check")?["IndmStatus"] == "Sent");
            // Only the selected request is sent; the other new request stays a draft.
            Assert.Equal("Created", (string)Request(phone, "Valve check")["IndmStatus"]);
            Do(phone, CloseSelection, "Auto_Btn_ServiceRequestSendAll");
            // The list is still busy with the sync that follows a send.
            phone.TapWhenEnabled("Auto_Btn_ServiceRequestSendAll");
            phone.Until(() => (string)Request(phone, "Valve check")?["IndmStatus"] == "Sent");
            // Both rows must read Sent, so the unordered query needs no ORDER BY.
            Assert.Equal(new object[] { "Sent", "Sent" }, phone.Db("select IndmStatus from IsdmServiceRequest where GedmName in ('Pump check', 'Valve check')").Select(r => r[0]));
            // Request ignores rows flagged deleted, so the deleted request counts as absent
            // whether or not its row ever reached the servers.
            Assert.Null(Request(phone, "Drop me"));
        }

        [Fact]
        public void J3_CreatesAndSendsAServiceRequestAndRefusesOneWithoutCustomer()
        {
            using var phone = Phone.Start();
            OpenServiceRequests(phone);
            NewRequest(phone, "Boiler noise");
            Pick(phone, "Auto_Ent_ServiceRequestReferenceOrder", "(SearchReferenceOrderPopupView)");
            Do(phone, "tap SO-2026-001", "SO-2026-001 ()");
            Pick(phone, "Auto_Ent_ServiceRequestContact", "(SearchCustomerPopupView)");
            Do(phone, "tap Julia Weber", "Weber Julia ()");
            Do(phone, "tap Btn_Send", "(ServiceRequestListPage)");
            var sent = Sent(phone, "Boiler noise");
            // Sent has polled until the server row reads Sent, so every field comes from that row;
            // one tuple comparison shows all the fields when any of them differs.
            Assert.Equal(("Sent", "c1000000-0000-4000-8000-000000000001", "c1000000-0000-4000-8000-000000000002", "b4000000-0000-4000-8000-000000000001", "SO-2026-001"),
                ((string)sent["IndmStatus"], (string)sent["IsdmCustomerId"], (string)sent["IsdmContactPersonId"], (string)sent["IsdmSystemId"], (string)sent["IndmReferenceOrder"]));
            // Single also asserts that the local DB holds exactly one row for this topic.
            Assert.Equal(new object[] { "Sent" }, phone.Db("select IndmStatus from IsdmServiceRequest where GedmName = 'Boiler noise'").Single());

            // A customer typed, not picked, has no id: Send refuses it; Save still stores the request.
            Do(phone, "tap Auto_Btn_ServiceRequestAdd", "(ServiceRequestEditPage)");
            Do(phone, "type Auto_Ent_ServiceRequestTopic No customer", "No customer ()");
            // The same wait Pick makes, needed here because the topic entry took focus just before
            // the customer entry does.
            Thread.Sleep(1100);
            // Typing into the customer entry opens the search popup; Cancel closes it and keeps
            // the typed text without a picked customer.
            Do(phone, "type Auto_Ent_ServiceRequestCustomer Walk-in customer", "(SearchCustomerPopupView)");
            Do(phone, "tap Btn_Cancel", "Walk-in customer ()");
            Thread.Sleep(1100);
            // Typing into the system entry opens the load page; back returns and leaves the typed
            // system name in place.
            Do(phone, "type Auto_Ent_ServiceRequestSystem Old boiler", "(LoadServiceSystemPage)");
            Do(phone, "back", "Old boiler ()");
            // Send shows the empty-customer error and stays on the editor.
            Do(phone, "tap Btn_Send", "Err_ServiceRequestCustomerEmpty");
            Do(phone, "tap Btn_OK", "(ServiceRequestEditPage)");
            Do(phone, "tap Btn_Save", "No customer  #Auto_Itm_ServiceRequest");
            // SQLite returns a null column as DBNull, which shows that the typed customer was
            // stored without an id.
            Assert.Equal(new object[] { "Created", DBNull.Value }, phone.Db("select IndmStatus, IsdmCustomerId from IsdmServiceRequest where GedmName = 'No customer'").Single());
        }

        [Fact]
        public void J4_AddsScansEditsAndDeletesArticles()
        {
            // NAME=value settings become environment variables of the phone's process; the scan
            // button below fills the article that this setting leads to.
            using var phone = Phone.Start(settings: "CALLAREL_SCAN_CODE=MAT-S32");
            OpenServiceRequests(phone);
            NewRequest(phone, "Filter change");
            Do(phone, "tap Auto_Btn_ServiceRequestEditArticles", "(ArticlesListPage)");
            Do(phone, CloseSelection, "Auto_Btn_ArticleAdd");
            Do(phone, "tap Auto_Btn_ArticleAdd", "(ArticleEditPage)");
            Do(phone, "type MAT-F20 1", "Auto_Ent_ArticleVolume");
            Do(phone, "type Auto_Ent_ArticleVolume 2", "2 ()");
            Do(phone, "tap Auto_Btn_MaterialEditSave", "Filter cartridge F-20  #Auto_Itm_ArticlesListItem");
            // With the bar open, a tap on the article opens its editor instead of selecting it.
            Do(phone, OpenSelection, "Auto_Btn_ArcticleDelete");
            Do(phone, "tap Filter cartridge F-20", "(ArticleEditPage)");
            Do(phone, "type Auto_Ent_ArticleVolume 3", "3 ()");
            Do(phone, "tap Auto_Btn_MaterialEditSave", "(ArticlesListPage)");
            // The boxed SQLite value is compared with 3.0. SingleOrDefault gives null until the
            // row exists, and throws if the name is stored twice.
            phone.Until(() => Equals(phone.Db("select IndmVolume from IsdmServiceRequestItem where GedmName = 'Filter cartridge F-20'").SingleOrDefault()?[0], 3.0));
            // The only article gets selected, so Delete leaves the list empty.
            Do(phone, SelectAll, "Lbl_ListBarSelected1/1");
            Do(phone, "tap Auto_Btn_ArcticleDelete", "Lbl_ListBarNoItems");

            Do(phone, CloseSelection, "Auto_Btn_ArcticleScanQrCode");
            Do(phone, "tap Auto_Btn_ArcticleScanQrCode", "Seal ring 32 mm ()");
            Do(phone, "type Auto_Ent_ArticleVolume 4", "4 ()");
            Do(phone, "tap Auto_Btn_MaterialEditSave", "Seal ring 32 mm  #Auto_Itm_ArticlesListItem");
            Do(phone, "back", "(ServiceRequestEditPage)");
            Do(phone, "tap Btn_Send", "(ServiceRequestListPage)");
            var sent = Sent(phone, "Filter change");
            // The server id of the request, which its items refer to.
            var request = (string)sent["id"];
            // The request keeps the global id it got when first stored, as its articles were added.
            Assert.False(string.IsNullOrEmpty((string)sent["GedmGlobalId"]));
            // The request's items reach the servers after the request (its sync, then theirs).
            var items = new List<JObject>();
            // items is reassigned inside the poll, so after Until it holds the last filtered rows.
            // Deleted rows are left out, so the article deleted earlier does not count.
            phone.Until(() => (items = phone.ServerRows("IsdmServiceRequestItem").Where(r => (string)r["IsdmServiceRequestId"] == request && r["deleted"]?.Value<bool>() != true).ToList())
                .Any(r => (string)r["GedmName"] == "Seal ring 32 mm"), "the request's scanned article is on the mobile backend");
            // Single asserts that exactly one live item is linked; its volume is the 4 entered
            // after the scan.
            Assert.Equal(("Seal ring 32 mm", 4.0), ((string)items.Single()["GedmName"], (double)items.Single()["IndmVolume"]));
        }

        [Fact]
        public void J5_UploadsAPhotoAndAPickedFile()
        {
            // A unique temp file per run, so tests running in parallel never share it; finally
            // deletes it even when the test fails.
            var file = Path.Combine(Path.GetTempPath(), "jk-pick-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(file, "Pump report: noise at 40 Hz");
            try
            {
                // The phone's file picker is given this path through its process environment.
                using var phone = Phone.Start(settings: "CALLAREL_PICK_FILE=" + file);
                OpenServiceRequests(phone);
                NewRequest(phone, "Noise report");
                Do(phone, "tap Auto_Btn_ServiceRequestEditDocuments", "(ServiceRequestAttachmentListPage)");
                Do(phone, CloseSelection, "Auto_Btn_ActivityAttachmentListViewTakePhoto");
                // A taken photo and a picked file show as text items whose names start with IMG_
                // and DOC_.
                Do(phone, "tap Auto_Btn_ActivityAttachmentListViewTakePhoto", "[text] IMG_");
                Do(phone, "tap Auto_Btn_ActivityAttachmentListViewPickFile", "[text] DOC_");
                Do(phone, OpenSelection, "Auto_Btn_ActivityAttachmentListViewSynchronize");
                // 2/2 confirms that both attachments are selected before they are synchronized.
                Do(phone, SelectAll, "Lbl_ListBarSelected2/2");
                phone.Type("tap Auto_Btn_ActivityAttachmentListViewSynchronize");
                // Waits until no local attachment row still has CloudStatus 2 before leaving the
                // attachment list.
                phone.Until(() => phone.Db("select id from LocalServiceRequestAttachment where CloudStatus = 2").Count == 0);
                Do(phone, "back", "(ServiceRequestEditPage)");
                Do(phone, "tap Btn_Send", "(ServiceRequestListPage)");
                var request = (string)Sent(phone, "Noise report")["id"];
                // The request's attachments reach the servers after the request (its sync, then theirs).
                var uris = new List<string>();
                // uris keeps the last polled rows; the poll ends when exactly two attachments are
                // linked to the request.
                phone.Until(() => (uris = phone.ServerRows("IsdmServiceRequestAttachment").Where(r => (string)r["IsdmServiceRequestId"] == request).Select(r => (string)r["IndmFileURI"]).ToList()).Count == 2,
                    "the request's two attachments are on the mobile backend");
                // Each file URI must be the last path segment of a blob key held by the servers,
                // so every attachment has a stored blob.
                Assert.All(uris, uri => Assert.Contains(Blobs(phone), key => key.EndsWith("/" + uri, StringComparison.Ordinal)));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void J6_ListsDeletesAndSendsActivities()
        {
            using var phone = Phone.Start();
            OpenActivities(phone);
            NewActivity(phone, "Site visit");
            Do(phone, "tap Btn_Save", "Site visit  #Auto_Itm_Activity");
            // The two selected are the seeded activity and the new one.
            Do(phone, OpenSelection, "Auto_Btn_ActivitySendOne");
            Do(phone, SelectAll, "Lbl_ListBarSelected2/2");
            phone.Type("tap Auto_Btn_ActivitySendOne");
            // All covers every local activity, the seeded one included, so both must be Sent.
            phone.Until(() => phone.Db("select IndmStatus from IsdmActivity").All(r => (string)r[0] == "Sent"));
            Do(phone, CloseSelection, "Auto_Btn_ActivityAdd");
            NewActivity(phone, "Drop me");
            Do(phone, "tap Btn_Save", "Drop me  #Auto_Itm_Activity");
            Do(phone, OpenSelection, "Auto_Btn_ActivityDelete");
            // 3/3 includes the two sent activities, yet two Sent rows remain below: only the
            // unsent one is deleted.
            Do(phone, SelectAll, "Lbl_ListBarSelected3/3");
            phone.Type("tap Auto_Btn_ActivityDelete");
            phone.Until(() => phone.Db("select id from IsdmActivity where GedmName = 'Drop me'").Count == 0);
            Assert.Equal(2, phone.Db("select id from IsdmActivity where IndmStatus = 'Sent'").Count);
            // An explicit full sync comes before the server row is read.
            phone.Sync();
            Assert.Equal("Sent", (string)phone.ServerRows("IsdmActivity").Single(r => (string)r["GedmName"] == "Site visit")["IndmStatus"]);
        }

        [Fact]
        public void J6_AnActivityWhoseSaveFailsIsNotReportedAsSent()
        {
            // Started without a sync and with the network off, so the servers can be changed
            // before the phone first syncs.
            using var phone = Phone.Start(false);
            // The server state is shared with the servers' request threads, so it is changed under
            // its Sync lock, the same lock ServerRows takes.
            lock (phone.Server.Sync)
                phone.Server.Partitions[ServerState.PartitionKey(Phone.ScopeId, Phone.ClientId)]["IsdmActivityHeader"].Remove("ad000000-0000-4000-8000-000000000001");
            phone.Type("network on");
            // The first sync fills the local DB from servers that no longer hold the removed
            // header row.
            phone.Sync();
            OpenActivities(phone);
            Do(phone, OpenSelection, "Auto_Btn_ActivitySendOne");
            Do(phone, SelectAll, "Lbl_ListBarSelected1/1");
            // The send fails its update, and the error shows instead of a sent state.
            Do(phone, "tap Auto_Btn_ActivitySendOne", "Err_DataUpdateOfTypeFailed");
        }

        [Fact]
        public void J7_CreatesAnActivityWithTemplateContactAndAttachmentsAndSendsIt()
        {
            var file = Path.Combine(Path.GetTempPath(), "jk-pick-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(file, "Quote draft");
            try
            {
                using var phone = Phone.Start(settings: "CALLAREL_PICK_FILE=" + file);
                OpenActivities(phone);
                // NewActivity returns the editor screen after the name is typed, so the defaults
                // the template filled in can be checked on it.
                var screen = NewActivity(phone, "Quote for HP-300");
                Assert.Contains("= Sales", screen);
                Assert.Contains("= Max Muster", screen);
                // Typing the customer lists its contacts, and the next line picks one of them by
                // name.
                Do(phone, "type Auto_Pic_ActivityCustomer Mustermann Haustechnik GmbH", "1) Julia Weber");
                Do(phone, "type Auto_Pic_ActivityContact Julia Weber", "= Julia Weber");
                Do(phone, "tap Auto_Btn_ActivityEditAttachments", "(ActivityAttachmentListPage)");
                Do(phone, CloseSelection, "Auto_Btn_ActivityAttachmentListViewTakePhoto");
                Do(phone, "tap Auto_Btn_ActivityAttachmentListViewTakePhoto", "[text] IMG_");
                Do(phone, "tap Auto_Btn_ActivityAttachmentListViewPickFile", "[text] DOC_");
                Do(phone, "back", "(ActivityEditPage)");
                // The attachments have not been uploaded, so Send asks first; Yes sends anyway and
                // goes back to the list.
                Do(phone, "tap Btn_Send", "Dlg_QuestionSendActivity_AttachmentsNotUploaded");
                Do(phone, "tap Dlg_Yes", "(ActivityListPage)");
                // The expected values follow the column order of the select.
                Assert.Equal(new object[] { "Sent", "b6000000-0000-4000-8000-000000000001", "e1000000-0000-4000-8000-000000000001", "c1000000-0000-4000-8000-000000000002" },
                    phone.Db("select IndmStatus, IsdmCategoryId, IsdmProcessorId, IsdmCustomerId from IsdmActivity where GedmName = 'Quote for HP-300'").Single());
                // The list shows before the send has reached the servers.
                var uris = new List<string>();
                phone.Until(() =>
                {
                    // activity stays null until the sent row exists; the id filter then matches no
                    // attachment, and the poll goes on.
                    var activity = phone.ServerRows("IsdmActivity").SingleOrDefault(r => (string)r["GedmName"] == "Quote for HP-300" && (string)r["IndmStatus"] == "Sent");
                    uris = phone.ServerRows("IsdmActivityAttachment").Where(r => (string)r["IsdmActivityId"] == (string)activity?["id"]).Select(r => (string)r["IndmFileURI"]).ToList();
                    return uris.Count == 2;
                });
                Assert.All(uris, uri => Assert.Contains(Blobs(phone), key => key.EndsWith("/" + uri, StringComparison.Ordinal)));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void K1_HubShowsTheEmployeeAndOpensItsPages()
        {
            using var phone = Phone.Start();
            // The hub shows before it has loaded the employee.
            Do(phone, "tap Auto_Itm_HomePageItem_AttendanceMenuItem", "(AttendanceHubPage)");
            // Polls the last printed screen until it shows both the hub and the employee, that is,
            // until the load has finished.
            phone.Until(() => phone.Screen.Contains("(AttendanceHubPage)") && phone.Screen.Contains("Max Muster"), "the hub shows the employee");
            Do(phone, "tap Auto_Itm_AttendancePageMenuItem_TimeTrackingMenuItem", "(TimeTrackingPage)");
            Do(phone, "back", "(AttendanceHubPage)");
            Do(phone, "tap Auto_Itm_AttendancePageMenuItem_VacationMenuItem", "(VacationListPage)");
        }

        [Fact]
        public void K2_ChecksInPausesAndChecksOut()
        {
            using var phone = Phone.Start();
            OpenTimeClock(phone);
            Do(phone, "tap Auto_Btn_TimeTrackingCheckIn", "TimeTrackState_CheckedIn");
            Do(phone, "tap Auto_Btn_TimeTrackingPause", "Dlg_PauseReasonSelection");
            Do(phone, "tap Lunch break", "TimeTrackState_Paused");
            Assert.Contains("Lbl_TimeTrackLogs", Do(phone, "tap Auto_Btn_TimeTrackingCheckOut", "TimeTrackState_CheckedOut"));
            // Seeded rows carry IndmDevice "seed"; the three new ones come from check-in, pause
            // and check-out.
            phone.Until(() => phone.ServerRows("IsdmTime").Count(r => (string)r["IndmDevice"] != "seed") == 3);
            // ToDictionary keyed by time type also fails if any type occurs twice.
            var times = phone.ServerRows("IsdmTime").Where(r => (string)r["IndmDevice"] != "seed").ToDictionary(r => (string)r["IndmTimeType"]);
            Assert.Equal(new[] { "CheckIn", "CheckOut", "PauseIndication" }, times.Keys.OrderBy(k => k));
            // The pause row refers to the pause reason tapped in the dialog.
            Assert.Equal("a1000000-0000-4000-8000-000000000001", (string)times["PauseIndication"]["IsdmPauseReasonId"]);
        }

        [Fact]
        public void K3_ShowsTheTimeClockHistory()
        {
            using var phone = Phone.Start();
            OpenTimeClock(phone);
            Do(phone, "tap Auto_Btn_TimeTrackingCheckIn", "TimeTrackState_CheckedIn");
            // This glyph button opens the history list, which is awaited by its Today label.
            var history = Do(phone, "tap \ue896", "Lbl_Today");
            Assert.Contains("(TimeTrackingListPage)", history);
            Assert.Contains("8:45", history);
        }

        [Fact]
        public void K4_FiltersDeletesSendsAndCancelsVacations()
        {
            using var phone = Phone.Start();
            OpenVacations(phone);
            // The stored holiday starts on 12/28 at midnight, +01:00; the list shows that day, not the day before in UTC.
            Assert.Contains(Label(new DateTime(2026, 12, 28)), phone.Screen);
            // Both drafts cover a single future day, so NewVacation sets only their start dates.
            NewVacation(phone, "Dentist", DateTime.Today.AddDays(2), DateTime.Today.AddDays(2));
            NewVacation(phone, "Ski trip", DateTime.Today.AddDays(6), DateTime.Today.AddDays(6));

            Do(phone, OpenFilter, "(VacationFilterPage)");
            Do(phone, "type Auto_Ent_FilterVacationName Only drafts", "Only drafts ()");
            // No text is awaited for the state tap; Apply below waits for the list page.
            phone.Type("tap IndmVacationRequestState_Created");
            var drafts = Do(phone, "tap Auto_Btn_FilterVacationApply", "(VacationListPage)");
            Assert.Contains("Dentist", drafts);
            Assert.DoesNotContain("Family visit", drafts);
            Do(phone, OpenFilter, "(VacationFilterPage)");
            // Deactivating the filter brings back the seeded vacation that was hidden.
            Do(phone, "tap Auto_Btn_FilterVacationDeactivate", "Family visit");

            // Delete first asks a question, and the next line confirms it.
            SelectAndTap(phone, "Dentist", "Auto_Btn_VacationDelete", "Dlg_VacationDeleteQuestion");
            phone.Type("tap Dlg_Delete");
            phone.Until(() => phone.Db("select id from IsdmVacationRequest where IndmVacationReason = 'Dentist'").Count == 0);
            Do(phone, CloseSelection, "Auto_Btn_VacationAdd");
            Select(phone, "Ski trip", "Auto_Btn_VacationSend");
            Do(phone, "tap Auto_Btn_VacationSend", "IndmVacationRequestState_Sent");
            Do(phone, CloseSelection, "Auto_Btn_VacationAdd");
            Select(phone, "Family visit", "Auto_Btn_VacationCancel");
            // Cancelling a sent vacation asks for a reason in an editor popup; the server check
            // below finds the row by that new reason, so the reason is replaced.
            Do(phone, "tap Auto_Btn_VacationCancel", "(EditorPopupView)");
            Do(phone, "type Auto_Edt_EditorPopupValue Appointment moved", "Appointment moved ()");
            Do(phone, "tap Dlg_Yes", "IndmVacationRequestState_CancelRequested");

            phone.Until(() => phone.ServerRows("IsdmVacationRequest").Any(r => (string)r["IndmRequestState"] == "CancelRequested"));
            // Rows flagged deleted are left out, so the deleted draft may still exist on the
            // servers as a flagged row.
            var rows = phone.ServerRows("IsdmVacationRequest").Where(r => r["deleted"]?.Value<bool>() != true).ToList();
            Assert.Equal("CancelRequested", (string)rows.Single(r => (string)r["IndmVacationReason"] == "Appointment moved")["IndmRequestState"]);
            Assert.Equal("Sent", (string)rows.Single(r => (string)r["IndmVacationReason"] == "Ski trip")["IndmRequestState"]);
            Assert.DoesNotContain(rows, r => (string)r["IndmVacationReason"] == "Dentist");
        }

        [Fact]
        public void K5_CreatesAVacationRefusesOverlapAndEmptyTypeAndSendsIt()
        {
            using var phone = Phone.Start();
            OpenVacations(phone);
            var start = DateTime.Today.AddDays(2);
            Do(phone, "tap Auto_Btn_VacationAdd", "(VacationEditPage)");
            // With no type or dates chosen, Save is disabled, and the phone prints that it refused
            // the tap.
            Do(phone, "tap Btn_Save", "('Btn_Save' is disabled)");
            Do(phone, "tap Btn_Cancel", "(VacationListPage)");
            NewVacation(phone, "Ski trip", start, start.AddDays(1));

            Do(phone, "tap Auto_Btn_VacationAdd", "(VacationEditPage)");
            Do(phone, "type Annual 1", "= Annual leave");
            // The new start is start+1, the trip's last day. With start = today+2 the trip covers
            // today+2 and today+3, and the new vacation begins on today+3, inside it.
            SetDate(phone, 1, DateTime.Today, start.AddDays(1));
            // No line is typed here: Sees waits for the error in what the date entry printed.
            phone.Sees("Err_VacationDatesOverlapping");
            Do(phone, "tap Btn_Save", "('Btn_Save' is disabled)");
            Do(phone, "tap Btn_Cancel", "(VacationListPage)");

            // With the bar open, the tap below opens the vacation's editor, from which it is sent.
            Do(phone, OpenSelection, "Auto_Btn_VacationSend");
            Do(phone, "tap Ski trip", "(VacationEditPage)");
            Do(phone, "tap Btn_VacationSendForApproval", "IndmVacationRequestState_Sent");
            Assert.Equal(new object[] { "Sent" }, phone.Db("select IndmRequestState from IsdmVacationRequest where IndmVacationReason = 'Ski trip'").Single());
            // The local row is Sent at once, but the server row follows later, so it is polled.
            phone.Until(() => (string)phone.ServerRows("IsdmVacationRequest").SingleOrDefault(r => (string)r["IndmVacationReason"] == "Ski trip")?["IndmRequestState"] == "Sent");
        }

        /// <summary>
        /// Types a line and waits up to 60 s for the text in what the phone printed after it; it
        /// returns the last printed screen, which may be later than the output where the text
        /// appeared.
        /// </summary>
        private static string Do(Phone phone, string line, string sees)
        {
            phone.Type(line);
            return phone.Sees(sees);
        }

        /// <summary>
        /// Taps an entry of the service-request editor that opens its picker when focused; the page takes one such
        /// focus a second, so the tap waits as long.
        /// </summary>
        private static string Pick(Phone phone, string entry, string sees)
        {
            Thread.Sleep(1100);
            return Do(phone, "tap " + entry, sees);
        }

        // The editor goes back to the list before its send has reached the servers: the request once it has.
        private static JObject Sent(Phone phone, string topic)
        {
            // Polls because the row may be missing or still a draft, then reads it once more to
            // return a fresh copy.
            phone.Until(() => (string)Request(phone, topic)?["IndmStatus"] == "Sent");
            return Request(phone, topic);
        }

        /// <summary>
        /// SingleOrDefault throws if two live rows share a topic, so each test keeps its topics
        /// distinct.
        /// </summary>
        private static JObject Request(Phone phone, string topic) => phone.ServerRows("IsdmServiceRequest").SingleOrDefault(r => (string)r["GedmName"] == topic && r["deleted"]?.Value<bool>() != true);

        private static string[] Blobs(Phone phone)
        {
            // The keys are copied under the servers' lock, so the array can be searched while the
            // servers go on writing.
            lock (phone.Server.Sync)
                return phone.Server.Blobs.Keys.ToArray();
        }

        private static void OpenServiceRequests(Phone phone)
        {
            Do(phone, "tap Auto_Itm_HomePageItem_CommunicationMenuItem", "(CommunicationPage)");
            Do(phone, "tap Auto_Itm_CommunicationPageItem_ServiceRequestMenuItem", "Replace worn seal");
            // Closing the selection bar brings up the Add button, which the helpers tap next.
            Do(phone, CloseSelection, "Auto_Btn_ServiceRequestAdd");
        }

        /// <summary>A new request with its topic, the customer picked from the popup and its system loaded online.</summary>
        private static void NewRequest(Phone phone, string topic)
        {
            Do(phone, "tap Auto_Btn_ServiceRequestAdd", "(ServiceRequestEditPage)");
            Do(phone, "type Auto_Ent_ServiceRequestTopic " + topic, topic + " ()");
            Pick(phone, "Auto_Ent_ServiceRequestCustomer", "(SearchCustomerPopupView)");
            // The picked customer is confirmed by its location line in the editor.
            Do(phone, "tap " + Mustermann, "München, DE ()");
            Pick(phone, "Auto_Ent_ServiceRequestSystem", "(LoadServiceSystemPage)");
            // The system has to be loaded online before it can be chosen, so NewRequest needs the
            // network on.
            Do(phone, "tap Btn_Load", "SYS-1001");
            Do(phone, "tap SYS-1001", "SYS-1001 - Heat pump HP-200 ()");
        }

        private static void OpenActivities(Phone phone)
        {
            Do(phone, "tap Auto_Itm_HomePageItem_CommunicationMenuItem", "(CommunicationPage)");
            Do(phone, "tap Auto_Itm_CommunicationPageItem_ActivityMenuItem", "Call back about the replacement quote");
            Do(phone, CloseSelection, "Auto_Btn_ActivityAdd");
        }

        /// <summary>A new activity from the seed's template, with its name.</summary>
        private static string NewActivity(Phone phone, string name)
        {
            Do(phone, "tap Auto_Btn_ActivityAdd", "(ActivityEditPage)");
            // Choosing the template fills the editor's defaults before the name is typed.
            Do(phone, "type Auto_Pic_ActivityTemplate Quote follow-up", "= Quote follow-up");
            return Do(phone, "type Auto_Ent_ActivityName " + name, name + " ()");
        }

        private static void OpenTimeClock(Phone phone)
        {
            Do(phone, "tap Auto_Itm_HomePageItem_AttendanceMenuItem", "(AttendanceHubPage)");
            // A fresh employee is checked out, and the page shows that once it has loaded.
            Do(phone, "tap Auto_Itm_AttendancePageMenuItem_TimeTrackingMenuItem", "TimeTrackState_CheckedOut");
        }

        private static void OpenVacations(Phone phone)
        {
            Do(phone, "tap Auto_Itm_HomePageItem_AttendanceMenuItem", "(AttendanceHubPage)");
            Do(phone, "tap Auto_Itm_AttendancePageMenuItem_VacationMenuItem", "Family visit");
            Do(phone, CloseSelection, "Auto_Btn_VacationAdd");
        }

        /// <summary>Sets the start (1) or end (2) date of the vacation editor through its calendar popup.</summary>
        private static void SetDate(Phone phone, int which, DateTime shown, DateTime date)
        {
            // The date entry is addressed by the label of the date it shows, plus @ and which, so
            // start and end stay apart even when they show the same date.
            Do(phone, $"tap {Label(shown)}@{which}", "Btn_Today");
            // The shown and the new date are typed as MM/dd/yyyy, and the new date's M/d/yyyy
            // label is awaited, the same form Label produces.
            Do(phone, $"type {shown.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture)} {date.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture)}", Label(date));
        }

        /// <summary>
        /// The invariant culture keeps labels the same whatever the test machine's culture is.
        /// </summary>
        private static string Label(DateTime date) => date.ToString("M/d/yyyy", CultureInfo.InvariantCulture);

        /// <summary>A new Annual leave vacation from start to end with its reason, saved.</summary>
        private static void NewVacation(Phone phone, string reason, DateTime start, DateTime end)
        {
            Do(phone, "tap Auto_Btn_VacationAdd", "(VacationEditPage)");
            Do(phone, "type Annual 1", "= Annual leave");
            SetDate(phone, 1, DateTime.Today, start);
            // The end picker opens on the start date just set, so SetDate taps it by that label.
            if (end != start)
                SetDate(phone, 2, start, end);
            Do(phone, "type Auto_Ent_VacationEditReason " + reason, reason + " ()");
            // Saving goes back to the list, which prints the reason with the vacation list's
            // automation id.
            Do(phone, "tap Btn_Save", reason + "  #Auto_Viw_VacationList");
        }

        /// <summary>With the selection bar closed a tap selects one vacation; the bar then shows its buttons.</summary>
        private static void Select(Phone phone, string reason, string button)
        {
            // Only "1/" is awaited, because the total number of vacations differs between tests.
            Do(phone, "tap " + reason, "Lbl_ListBarSelected1/");
            Do(phone, OpenSelection, button);
        }

        /// <summary>
        /// Selects a vacation as <see cref="Select"/> does and taps a button of the bar until it acts on it and shows
        /// <paramref name="sees"/>. Back from another page the list reloads its vacations in the background
        /// (VacationListViewModel.OnNavigatedTo does not wait for the load), and the reload drops the selection; as the
        /// phone has handled each tap before the test looks, a selection the reload dropped is seen and made again.
        /// </summary>
        private static void SelectAndTap(Phone phone, string reason, string button, string sees)
        {
            phone.Until(() =>
            {
                // Handled waits until the phone has processed the tap, so a selection dropped by
                // the reload shows on this screen instead of being missed.
                if (!phone.Type("tap " + reason).Handled().Screen.Contains("Lbl_ListBarSelected1/"))
                    return false;
                Do(phone, OpenSelection, button);
                // Since reads from the button tap on, so the awaited text must come from this tap
                // itself.
                if (phone.Type("tap " + button).Handled().Since().Contains(sees))
                    return true;
                // Closes the bar so the next attempt starts from a closed bar, where a tap
                // selects.
                Do(phone, CloseSelection, "Auto_Btn_VacationAdd");
                return false;
            }, $"'{button}' acts on the selected '{reason}'");
        }
    }
}
