/*
 * End-to-end tests that drive a simulated phone app with text commands such as "tap", "type",
 * "back" and "network on", then check the screen log, the app's local database, the files it
 * writes and the fake servers' state. Each test gets its phone from OpenTask, which can change the
 * ServerState under its Sync lock before the first sync, then opens a tab of the task; the using
 * declaration disposes the phone. Each step waits for expected screen text with Sees or polls a
 * condition with Until before the next command is typed. The protocol tests share Generate and
 * Choose for the multi-step dialogs, and LocalFile, PdfText, DocxText and HasBlob inspect what the
 * app produced.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using CALLAREL.Servers;
using Xunit;

namespace Jobs.Tests
{
    // Jobs E (documents) and F (protocols) on the task "Maintenance" (SO-2026-001) of the seed.
    public class GroupEFTests
    {
        /// <summary>
        /// Passed as $p0 to limit LocalAttachment queries to the task's allocation; queries without
        /// it, like the VID_ lookup, search every attachment on the device.
        /// </summary>
        private const string Allocation = "d3000000-0000-4000-8000-000000000001";
        /// <summary>
        /// Tap commands whose targets are single private-use characters rather than automation ids;
        /// the constant names are how the tests refer to them.
        /// </summary>
        private const string Close = "tap \ue5cd", OpenSelection = "tap \ue3c6", SelectAll = "tap \ue162";

        [Fact]
        public void E1_AddsOpensSavesDeletesAndUploadsTaskDocuments()
        {
            // A fresh folder per run under the temp path, so repeated or parallel runs never share
            // the file the picker hands back.
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "callarel-jobs", "ef-" + Guid.NewGuid().ToString("N"))).FullName;
            File.WriteAllText(Path.Combine(folder, "datasheet.txt"), "Datasheet of the heat pump HP-200\n");
            // The CALLAREL_PICK_FILE setting passed to Phone.Start names the file that the
            // pick-file button is expected to return.
            using var phone = OpenTask("Tab_DocumentListContentView", null, "CALLAREL_PICK_FILE=" + Path.Combine(folder, "datasheet.txt"));
            phone.Sees("customer-note.txt");
            // The add buttons are only checked for after Close is tapped.
            phone.Type(Close).Sees("Auto_Btn_DocumentTakePhoto");
            // Sees matches a screen line of the form "<item name>  #<list id>", so ".png
            // #Auto_Viw_DocumentTabList" means a new .png item in the document list.
            phone.Type("tap Auto_Btn_DocumentTakePhoto").Sees(".png  #Auto_Viw_DocumentTabList");
            phone.Type("tap Auto_Btn_DocumentTakeVideo").Sees(".avi  #Auto_Viw_DocumentTabList");
            phone.Type("tap Auto_Btn_DocumentPickFile").Sees("DOC_");
            // The photo, the video and the picked file are each a new row with CloudStatus 2;
            // after the sync further down the same rows must reach 1.
            Assert.Equal(3L, phone.Db("select count(*) from LocalAttachment where ResourceAllocationId = $p0 and CloudStatus = 2", Allocation)[0][0]);

            // In the selection mode a tap opens the document and selects it.
            phone.Type(OpenSelection).Sees("Auto_Btn_DocumentDelete");
            // The video's name is generated by the app, so it is read back from the database by
            // its VID_ prefix.
            var video = (string)phone.Db("select Name from LocalAttachment where Name like 'VID_%'")[0][0];
            // "1/4": one of four documents is selected, the seeded note plus the three new ones.
            phone.Type("tap " + video).Sees("Lbl_ListBarSelected1/4");
            phone.Type("tap Auto_Btn_DocumentDelete").Sees("Lbl_ListBarItems3");
            Assert.Empty(phone.Db("select Id from LocalAttachment where Name = $p0", video));

            // Out of selection mode after the delete, a tap opens the note (the "[Open] " log
            // line) and also selects it, as the next check shows.
            phone.Type("tap customer-note.txt").Sees("[Open] ");
            phone.Sees("Lbl_ListBarSelected1/3");
            // Saving offers a folder entry built from the task's number and title, and the file is
            // then written under Downloads/CALLAREL/<that folder> in the phone's data folder.
            phone.Type("tap Auto_Btn_AttachmentListViewSaveDocuments").Sees("Btn_OK");
            Assert.Contains("[entry] SO-2026-001_Maintenance", phone.Screen);
            phone.Type("tap Btn_OK").Sees("Dlg_Success");
            // Only the size of the saved copy is compared, not its content.
            Assert.Equal(77, new FileInfo(Path.Combine(phone.DataFolder, "Downloads", "CALLAREL", "SO-2026-001_Maintenance", "customer-note.txt")).Length);
            phone.Type("tap Btn_OK");

            // Tapping the selected note again clears the selection, so the bar shows the item
            // count instead of a selected count.
            phone.Type("tap customer-note.txt").Sees("Lbl_ListBarItems3");
            phone.Type(SelectAll).Sees("Lbl_ListBarSelected3/3");
            phone.Type("tap Auto_Btn_DocumentSync");
            // Polls until no attachment of the allocation has a CloudStatus other than 1, i.e.
            // until all three are uploaded.
            phone.Until(() => phone.Db("select count(*) from LocalAttachment where ResourceAllocationId = $p0 and CloudStatus <> 1", Allocation)[0][0] is 0L,
                "the documents are uploaded");
            // Matching is by content, not by name: each document's local bytes must equal some
            // blob the file service holds.
            foreach (var name in phone.Db("select Name from LocalAttachment where ResourceAllocationId = $p0", Allocation).Select(r => (string)r[0]))
                Assert.True(HasBlob(phone, File.ReadAllBytes(LocalFile(phone, name))), name + " is on the file service");
            // Removes the temporary folder with the picked file.
            Directory.Delete(folder, true);
        }

        [Fact]
        public void E2_ShowsTaskAndSystemDocumentsAndAddsAnExpenseDocument()
        {
            using var phone = OpenTask("Tab_WorkingTimeListContentView");
            // Tapping the task number on the working time tab opens the task detail page, which
            // lists the documents.
            phone.Type("tap SO-2026-001").Sees("HP200-manual.txt");
            // The @1 and @2 suffixes pick between two links that share one id; the first leads to
            // the list with the task's note, the second to the one with the manual.
            phone.Type("tap Lbl_ShowAllDocuments@1").Sees("(AttachmentListPage)");
            phone.Sees("customer-note.txt");
            phone.Type("back").Sees("(MyTaskDetailPage)");
            phone.Type("tap Lbl_ShowAllDocuments@2").Sees("HP200-manual.txt");
            phone.Type("tap HP200-manual.txt").Sees("[Open] ");

            // An expense's documents: a new working time, its expenses, a new expense, its documents.
            phone.Type("back").Sees("(MyTaskDetailPage)");
            phone.Type("back").Sees("(MyTaskTabbedPage)");
            phone.Type(Close).Sees("Auto_Btn_WorkingTimeAdd");
            phone.Type("tap Auto_Btn_WorkingTimeAdd").Sees("(WorkingTimeEditPage)");
            // The private-use character tap moves from the new working time to its expense list,
            // as the Sees check shows.
            phone.Type("tap \ue3c9").Sees("(ExpenseListPage)");
            phone.Type(Close).Sees("Auto_Btn_ExpenseAdd");
            phone.Type("tap Auto_Btn_ExpenseAdd").Sees("(ExpenseEditPage)");
            phone.Type("type Auto_Ent_ExpenseEditTitle Parking fee");
            phone.Type("type Auto_Ent_ExpensePrice 12.50");
            // "(none)" addresses a field without an automation id; "= Parking" is the echo of the
            // value chosen there.
            phone.Type("type (none) Parking").Sees("= Parking");
            phone.Type("tap \ue3c9").Sees("(AttachmentListPage)");
            phone.Type(Close).Sees("Auto_Btn_AttachmentListViewTakePhoto");
            phone.Type("tap Auto_Btn_AttachmentListViewTakePhoto").Sees(".png  #");
            // Exactly one attachment of the allocation is tied to an expense: the photo just
            // taken.
            Assert.Single(phone.Db("select Id from LocalAttachment where ExpenseId is not null and ResourceAllocationId = $p0", Allocation));
        }

        [Fact]
        public void E3_EditsADocumentsDataAndKeepsItsNameWhenNotRenamed()
        {
            using var phone = OpenTask("Tab_DocumentListContentView");
            phone.Type("tap customer-note.txt").Sees("Lbl_ListBarSelected1/1");
            // The name entry shows the name without its extension; ".txt" is kept and added back
            // on save, as the list shows afterwards.
            phone.Type("tap Auto_Btn_DocumentEdit").Sees("[entry] customer-note ()  #Auto_Ent_AttachmentName");
            // An empty name raises the validation message, and the save button then refuses the
            // tap.
            phone.Type("type Auto_Ent_AttachmentName ").Sees("Vld_FileNameEmpty");
            phone.Type("tap Auto_Btn_AttachmentSave").Sees("is disabled");
            phone.Type("type Auto_Ent_AttachmentName Customer note");
            // Picker index 2 shows the Internal usage type, which the row stores as 1, as the
            // final assert shows.
            phone.Type("type Auto_Pck_AttachmentUsageType 2").Sees("= IndmAttachmentUsageType_Internal");
            phone.Type("tap Auto_Btn_AttachmentSave").Sees("Customer note.txt  #Auto_Viw_DocumentTabList");

            // Saved again with only a new note, the name stays as it is (no "(1)").
            phone.Type("tap Customer note.txt").Sees("Lbl_ListBarSelected1/1");
            phone.Type("tap Auto_Btn_DocumentEdit").Sees("[entry] Customer note ()");
            phone.Type("type Auto_Edt_AttachmentNote signed on site");
            phone.Type("tap Auto_Btn_AttachmentSave").Sees("signed on site  #Auto_Viw_DocumentTabList");
            var row = phone.Db("select Name, Note, UsageType, SynchronizeChanges from LocalAttachment where ResourceAllocationId = $p0", Allocation).Single();
            // Checks the row as a whole: kept name, new note, stored usage type 1, and
            // SynchronizeChanges set to 1.
            Assert.Equal(new object[] { "Customer note.txt", "signed on site", 1L, 1L }, row);
        }

        [Fact]
        public void E4_SavesASketchAsANewDocument()
        {
            // The note's content is not on the file service, so it stays not downloaded (no local file yet).
            using var phone = OpenTask("Tab_DocumentListContentView", server => server.Blobs.Remove(server.Blobs.Keys.Single(k => k.EndsWith("/customer-note.txt"))));
            phone.Sees("customer-note.txt");
            phone.Type(Close).Sees("Auto_Btn_DocumentDrawSketch");
            phone.Type("tap Auto_Btn_DocumentDrawSketch").Sees("(ImageEditorPage)");
            // This tap opens the dialog that asks for the sketch's name.
            phone.Type("tap \ue161").Sees("Auto_Ent_ImageEditorDialogImageName");
            phone.Type("type Auto_Ent_ImageEditorDialogImageName ").Sees("Vld_FileNameEmpty");
            phone.Type("tap Auto_Btn_ImageEditorDialogOk").Sees("is disabled");
            phone.Type("type Auto_Ent_ImageEditorDialogImageName Sketch one");
            phone.Type("tap Auto_Btn_ImageEditorDialogOk").Sees("Sketch one.jpg  #Auto_Viw_DocumentTabList");
            // The sketch is saved in the background; the pause gives an error dialog time to
            // appear in the log before it is ruled out.
            Thread.Sleep(2000);
            Assert.DoesNotContain("Dlg_Error", phone.Since());

            // The note not downloaded yet keeps its row; the sketch is a row of its own, with its file.
            var rows = phone.Db("select Name, IndmAttachmentId, LocalStoragePath from LocalAttachment where ResourceAllocationId = $p0 order by Name", Allocation);
            // Sorted again with an ordinal comparison so the expected order does not depend on the
            // database's collation: "S" (83) sorts before "c" (99).
            Assert.Equal(new[] { "Sketch one.jpg", "customer-note.txt" }, rows.Select(r => (string)r[0]).OrderBy(n => n, StringComparer.Ordinal));
            var note = rows.Single(r => (string)r[0] == "customer-note.txt");
            // The note still carries its server attachment id from the seed.
            Assert.Equal("f1000000-0000-4000-8000-000000000003", note[1]);
            // A null LocalStoragePath means no local file; LocalFile can't be used for this row
            // because Path.Combine rejects a null part.
            Assert.Equal(DBNull.Value, note[2]);
            Assert.True(new FileInfo(LocalFile(phone, "Sketch one.jpg")).Length > 0);
        }

        [Fact]
        public void E5_ScansACode()
        {
            // The CALLAREL_SCAN_CODE setting gives the scanner the code it reports; no material
            // has that code, so the not-found message follows.
            using var phone = OpenTask("Tab_MaterialListContentView", null, "CALLAREL_SCAN_CODE=XYZ-1");
            phone.Sees("MAT-S32");
            phone.Type(Close).Sees("Btn_ScanQr");
            phone.Type("tap Btn_ScanQr").Sees("[Scanner] sees XYZ-1");
            phone.Sees("Msg_NoMaterialFound");
        }

        [Fact]
        public void F1_GeneratesPdfDocxAndHtmlProtocolsWithTheTasksValues()
        {
            using var phone = OpenTask("Tab_ProtocolListContentView");
            phone.Type(Close).Sees("Auto_Btn_ProtocolAdd");
            // Without the mandatory checklist items done, adding a protocol only shows a message,
            // which OK dismisses.
            phone.Type("tap Auto_Btn_ProtocolAdd").Sees("Msg_ProcessAllMandatoryCheckListItems");
            phone.Type("tap Btn_OK");

            // The mandatory items are done on the rotator: the measurement with its value, the safety check with its answer.
            phone.Type("tap Tab_CheckListContentView").Sees("Measurements");
            phone.Type("tap Measurements").Sees("(CheckListRotatorPage)");
            // The measurement value is typed on the rotator page and echoed in its entry.
            phone.Type("type Auto_Ent_CheckListRotatorValue 4.2").Sees("[entry] 4.2");
            phone.Type("tap \ue3c6").Sees("\ue834");
            // Polled, because the done flag reaches the database only after the confirming tap has
            // been processed.
            phone.Until(() => phone.Db("select IndmIsDone from IndmConfirmationChecklistItem where IndmHeaderLine = 'Measurements'")[0][0] is 1L, "the measurement is done");
            // Two taps step back from item 3 to item 1 of 3, where the safety check is answered
            // with true and the rotator moves on to 2 / 3.
            phone.Type("tap \ue5cb").Sees("2 / 3");
            phone.Type("tap \ue5cb").Sees("1 / 3");
            phone.Type("tap Lbl_SwitchAccomplishedTrue");
            phone.Type("tap \ue3c6").Sees("2 / 3");
            // Counts the mandatory items still not done; the protocol can only be added once this
            // reaches zero.
            phone.Until(() => phone.Db("select count(*) from IndmConfirmationChecklistItem where IndmIsMandatory = 1 and IndmIsDone = 0")[0][0] is 0L, "the mandatory items are done");
            phone.Type("back").Sees("(MyTaskTabbedPage)");
            phone.Type("tap Tab_ProtocolListContentView").Sees("Auto_Btn_ProtocolAdd");

            // An empty file name disables Continue; Cancel returns to the list without creating
            // anything.
            phone.Type("tap Auto_Btn_ProtocolAdd").Sees("Auto_Ent_ProtocolFileName");
            phone.Type("type Auto_Ent_ProtocolFileName ");
            phone.Type("tap Btn_Continue").Sees("is disabled");
            phone.Type("tap Btn_Cancel").Sees("Auto_Btn_ProtocolAdd");

            // Format "1" is a PDF, and false makes it a final rather than a partial protocol; the
            // default template is used.
            Generate(phone, "Protocol-A", "1", false);
            // The values are searched for in the inflated content streams, not in the raw PDF
            // bytes.
            var pdf = PdfText(LocalFile(phone, "Protocol-A.pdf"));
            foreach (var value in new[] { "Maintenance", "SO-2026-001", "HP200-4711", "Muster", "customer-note.txt" })
                Assert.Contains(value, pdf);

            Generate(phone, "Protocol-B", "2", true);
            var docx = DocxText(LocalFile(phone, "Protocol-B.docx"));
            foreach (var value in new[] { "Annual maintenance heat pump", "Heat pump HP-200", "Mustermann Haustechnik GmbH", "Max Muster" })
                Assert.Contains(value, docx);

            // The named template comes from the server and is downloaded first; the result is
            // compared in full, including the empty signature places that F2 later fills.
            Generate(phone, "Protocol-C", "3", false, "maintenance-protocol.html");
            Assert.Equal("<html><body><h1>Maintenance protocol</h1><p>Order: Annual maintenance heat pump (Maintenance)</p><p>System: Heat pump HP-200 (HP200-4711)</p><p>Technician: Max Muster</p><div class=\"signaturefse\"><b>Technician</b></div><div class=\"signaturecustomer\"><b>Customer</b></div></body></html>",
                File.ReadAllText(LocalFile(phone, "Protocol-C.html")));
            var types = phone.Db("select Name, AttachmentType, CloudStatus from LocalAttachment where Name like 'Protocol-%' order by Name");
            // Each row is joined as "Name AttachmentType CloudStatus": the partial docx gets type
            // 5, the final pdf and html type 1, and all three are still at status 2, not uploaded.
            Assert.Equal(new[] { "Protocol-A.pdf 1 2", "Protocol-B.docx 5 2", "Protocol-C.html 1 2" }, types.Select(r => string.Join(" ", r)));
        }

        [Fact]
        public void F2_SignsAProtocolAsTechnicianAndCustomer()
        {
            // ChecklistDone marks the mandatory items done on the server, so the protocol can be
            // made without the rotator steps of F1.
            using var phone = OpenTask("Tab_ProtocolListContentView", ChecklistDone);
            phone.Type(Close).Sees("Auto_Btn_ProtocolAdd");
            Generate(phone, "Protocol-A", "1", false);
            // The unsigned size is kept to compare with once the signatures are embedded.
            var unsigned = new FileInfo(LocalFile(phone, "Protocol-A.pdf")).Length;
            phone.Type(OpenSelection).Sees("Auto_Btn_ProtocolEmail");

            Choose(phone, "Protocol-A.pdf", "Act_SignUser").Sees("[pad] blank");
            // Done refuses the tap while the pad is still blank.
            phone.Type("tap Auto_Btn_SignaturePadDone").Sees("is disabled");
            phone.Type("tap Auto_Lbl_SignaturePadPadView").Sees("[pad] signed");
            phone.Type("tap Auto_Btn_SignaturePadDone").Sees("(MyTaskTabbedPage)");
            // Polled because the signature is stored in the background after the pad closes.
            phone.Until(() => phone.Db("select count(*) from LocalSignature")[0][0] is 1L, "the technician's signature is stored");

            // A customer signature first asks for a contact, whose name is then stored with the
            // signature.
            Choose(phone, "Protocol-A.pdf", "Act_SignCustomer").Sees("(ContactSelectionPage)");
            phone.Type("tap Julia Weber");
            phone.Type("tap Auto_Btn_ContactListSelectionContinue").Sees("[pad] blank");
            phone.Type("tap Auto_Lbl_SignaturePadPadView").Sees("[pad] signed");
            phone.Type("tap Auto_Btn_SignaturePadDone").Sees("(MyTaskTabbedPage)");
            phone.Until(() => phone.Db("select count(*) from LocalSignature")[0][0] is 2L, "the customer's signature is stored");

            var signers = phone.Db("select SignerRole, SignerFullName from LocalSignature order by SignerRole").Select(r => string.Join(" ", r));
            // Ordered by SignerRole: role 0 carries the technician's name, role 1 the chosen
            // contact's.
            Assert.Equal(new[] { "0 Max Muster", "1 Julia Weber" }, signers);
            // The two signature images make the file more than 20000 bytes larger; polled because
            // the PDF is rewritten in the background.
            phone.Until(() => new FileInfo(LocalFile(phone, "Protocol-A.pdf")).Length > unsigned + 20000, "the signatures are in the protocol");
            // IsOpen scans the file handles of the running processes; the app must have released
            // the file after signing.
            Assert.False(IsOpen(LocalFile(phone, "Protocol-A.pdf")), "the signed protocol is closed");
            var text = PdfText(LocalFile(phone, "Protocol-A.pdf"));
            Assert.Contains("Julia", text);
            phone.Type("tap Protocol-A.pdf").Sees("Lbl_ListBarSelected1/1");
            phone.Type("tap Auto_Btn_ProtocolSync");
            // The sync must send both signatures; the check reads the fake mobile backend's
            // IndmSignature rows.
            phone.Until(() => phone.ServerRows("IndmSignature").Count == 2, "the signatures are on the mobile backend");

            // An HTML protocol from the servers' template takes the technician's signature in its place.
            phone.Type(Close).Sees("Auto_Btn_ProtocolAdd");
            Generate(phone, "Protocol-C", "3", false, "maintenance-protocol.html");
            phone.Type(OpenSelection).Sees("Auto_Btn_ProtocolEmail");
            Choose(phone, "Protocol-C.html", "Act_SignUser").Sees("[pad] blank");
            phone.Type("tap Auto_Lbl_SignaturePadPadView").Sees("[pad] signed");
            phone.Type("tap Auto_Btn_SignaturePadDone").Sees("(MyTaskTabbedPage)");
            // The signature becomes a base64 PNG image, 200 wide, followed by the technician's
            // name inside the signaturefse place of the template.
            phone.Until(() => Regex.IsMatch(File.ReadAllText(LocalFile(phone, "Protocol-C.html")),
                "<div class=\"signaturefse\"><b>Technician</b><p><img src=\"data:image/png;base64,[^\"]+\" width=\"200\" /><br />Max Muster<br />"),
                "the signature is in the technician's place of the HTML protocol");

            // An HTML protocol without the customer's place is left as it is, and no customer signature is stored for it.
            const string noCustomerPlace = "<html><body><div class=\"signaturefse\"><b>Technician</b></div></body></html>";
            // The protocol file is overwritten directly with HTML that has only the technician's
            // place.
            File.WriteAllText(LocalFile(phone, "Protocol-C.html"), noCustomerPlace);
            Choose(phone, "Protocol-C.html", "Act_SignCustomer").Sees("(ContactSelectionPage)");
            phone.Type("tap Julia Weber");
            phone.Type("tap Auto_Btn_ContactListSelectionContinue").Sees("[pad] blank");
            phone.Type("tap Auto_Lbl_SignaturePadPadView").Sees("[pad] signed");
            phone.Type("tap Auto_Btn_SignaturePadDone").Sees("(MyTaskTabbedPage)");
            // The pause lets background work finish, so a late unhandled exception would be in the
            // log before the checks below.
            Thread.Sleep(2000);
            Assert.DoesNotContain("[Unhandled]", phone.Since());
            Assert.Equal(noCustomerPlace, File.ReadAllText(LocalFile(phone, "Protocol-C.html")));
            // Joins signatures to attachments by LocalAttachmentId and requires no role-1
            // signature for this HTML protocol.
            Assert.Empty(phone.Db("select l.Id from LocalSignature l join LocalAttachment a on a.Id = l.LocalAttachmentId where a.Name = 'Protocol-C.html' and l.SignerRole = 1"));
        }

        [Fact]
        public void F3_MergesTwoPartialProtocols()
        {
            using var phone = OpenTask("Tab_ProtocolListContentView", ChecklistDone);
            phone.Type(Close).Sees("Auto_Btn_ProtocolAdd");
            // Two partial DOCX protocols are the input for the merge.
            Generate(phone, "Part-1", "2", true);
            Generate(phone, "Part-2", "2", true);
            phone.Type(OpenSelection).Sees("Auto_Btn_ProtocolMerge");
            // Choosing Dlg_Cancel only selects the protocol and takes no action, so both end up
            // selected (2/2).
            Choose(phone, "Part-1.docx", "Dlg_Cancel");
            Choose(phone, "Part-2.docx", "Dlg_Cancel").Sees("Lbl_ListBarSelected2/2");
            phone.Type("tap Auto_Btn_ProtocolMerge").Sees("(ProtocolMergeSetupPage)");
            phone.Type("type Auto_Ent_ProtocolFileName ");
            // An empty name for the merged file disables Continue, as for a new protocol.
            phone.Type("tap Btn_Continue").Sees("is disabled");
            phone.Type("type Auto_Ent_ProtocolFileName Merged-1");
            phone.Type("tap Btn_Continue").Sees("(ProtocolSignatureTemplateListPage)");
            phone.Type("tap Auto_Btn_SignatureTemplateUseDemo").Sees("Merged-1.docx");
            var text = DocxText(LocalFile(phone, "Merged-1.docx"));
            // The phrase appears once for each of the two merged parts.
            Assert.Equal(2, Regex.Matches(text, "Annual maintenance heat pump").Count);
        }

        [Fact]
        public void F4_ComposesAnEmailWithTheProtocolFiles()
        {
            using var phone = OpenTask("Tab_ProtocolListContentView", ChecklistDone);
            phone.Type(Close).Sees("Auto_Btn_ProtocolAdd");
            Generate(phone, "Protocol-A", "1", false);
            phone.Type(OpenSelection).Sees("Auto_Btn_ProtocolEmail");
            // Selects the protocol without an action, so the email button acts on it.
            Choose(phone, "Protocol-A.pdf", "Dlg_Cancel");

            // Not uploaded yet: the app asks to sync first; cancelled, no mail.
            phone.Type("tap Auto_Btn_ProtocolEmail").Sees("Dlg_ProtocolsSyncNeeded");
            phone.Type("tap Dlg_Cancel");
            // After the cancel, the email page must not open within a second.
            Thread.Sleep(1000);
            Assert.DoesNotContain("(EmailParamsPage)", phone.Since());
            phone.Type("tap Auto_Btn_ProtocolEmail").Sees("Dlg_ProtocolsSyncNeeded");
            // Agreeing leads to the email page; the switch adds the protocol files as attachments.
            phone.Type("tap Dlg_OK").Sees("(EmailParamsPage)");
            phone.Type("tap Auto_Swh_EmailAttachProtocols").Sees("[switch] on");
            phone.Type("tap Btn_CreateEmail").Sees("[Email] to: julia.weber@mustermann.example");
            // The composed mail lists the protocol's local file path as its attachment.
            Assert.Contains("attachments: " + LocalFile(phone, "Protocol-A.pdf"), phone.Since());
            // Agreeing to the sync uploaded the protocol, so its CloudStatus is 1 by the time the
            // mail is composed.
            Assert.Equal(1L, phone.Db("select CloudStatus from LocalAttachment where Name = 'Protocol-A.pdf'")[0][0]);
        }

        [Fact]
        public void F5_OpensConvertsEditsDeletesAndSyncsProtocols()
        {
            using var phone = OpenTask("Tab_ProtocolListContentView", ChecklistDone);
            phone.Type(Close).Sees("Auto_Btn_ProtocolAdd");
            Generate(phone, "Protocol-B", "2", true);
            phone.Type(OpenSelection).Sees("Auto_Btn_ProtocolSync");
            // Opening logs "[Open] " with the file's name.
            Choose(phone, "Protocol-B.docx", "Act_ProtocolOpen").Sees("[Open] ");
            Assert.Contains("Protocol-B.docx", phone.Since());

            Choose(phone, "Protocol-B.docx", "Act_ConvertToPdf").Sees("Dlg_ProtocolConvertWarning");
            phone.Type("tap Dlg_Continue").Sees("Protocol-B.pdf  #Auto_Viw_ProtocolList");
            // A converted file must start with the PDF header bytes "%PDF".
            Assert.Equal("%PDF", Encoding.ASCII.GetString(File.ReadAllBytes(LocalFile(phone, "Protocol-B.pdf")), 0, 4));

            // The converted list is reloaded: select the docx again, edit its kind (the name stays), then delete it.
            Choose(phone, "Protocol-B.docx", "Dlg_Cancel").Sees("Lbl_ListBarSelected1/2");
            phone.Type("tap Auto_Btn_ProtocolEdit").Sees("[entry] Protocol-B ()  #Auto_Ent_AttachmentName");
            // Picker index 1 is the final kind; the name entry is left as it is.
            phone.Type("type Auto_Pck_AttachmentProtocolKind 1").Sees("= ProtocolKind_Final");
            phone.Type("tap Auto_Btn_AttachmentSave").Sees("(MyTaskTabbedPage)");
            // LIKE with % also finds the row if its name got a suffix, and SingleOrDefault with
            // ?[1] gives null while no single row exists, so the poll just keeps waiting; type 1
            // is a final protocol.
            phone.Until(() => phone.Db("select Name, AttachmentType from LocalAttachment where Name like 'Protocol-B.docx%'").SingleOrDefault()?[1] is 1L, "the docx is a final protocol now");
            Choose(phone, "Protocol-B.docx", "Dlg_Cancel").Sees("Lbl_ListBarSelected1/2");
            // Deleting the docx leaves only the pdf in the list.
            phone.Type("tap Auto_Btn_ProtocolDelete").Sees("Lbl_ListBarItems1");
            Assert.Empty(phone.Db("select Id from LocalAttachment where Name = 'Protocol-B.docx'"));

            phone.Type(SelectAll).Sees("Lbl_ListBarSelected1/1");
            phone.Type("tap Auto_Btn_ProtocolSync");
            // Polled until the sync sets the pdf's CloudStatus to 1; its bytes must then be among
            // the file service's blobs.
            phone.Until(() => phone.Db("select CloudStatus from LocalAttachment where Name = 'Protocol-B.pdf'")[0][0] is 1L, "the pdf is uploaded");
            Assert.True(HasBlob(phone, File.ReadAllBytes(LocalFile(phone, "Protocol-B.pdf"))));
        }

        /// <summary>
        /// Starts the phone, opens the task "Maintenance" and taps the tab; <paramref name="arrange"/> changes the servers'
        /// state before the first sync.
        /// </summary>
        private static Phone OpenTask(string tab, Action<ServerState> arrange = null, params string[] settings)
        {
            // The settings strings are passed on to Phone.Start unchanged.
            var phone = Phone.Start(false, settings);
            try
            {
                // The arrange step runs under the server's Sync lock, before the network is
                // switched on and before the first sync, so the app only ever sees the changed
                // state.
                if (arrange != null)
                {
                    lock (phone.Server.Sync)
                        arrange(phone.Server);
                }

                // The network is switched on before the sync, and the task is opened only after
                // the sync has brought it onto the device.
                phone.Type("network on");
                phone.Sync();
                phone.OpenTask("Maintenance");
                phone.Type("tap " + tab);
                return phone;
            }
            catch
            {
                // The caller's using never receives the phone when a step fails, so it is disposed
                // here; the bare throw keeps the original exception.
                phone.Dispose();
                throw;
            }
        }

        /// <summary>A protocol from the protocols tab (its add button shown): format 1 PDF, 2 DOCX, 3 HTML; the default template unless one is named.</summary>
        private static void Generate(Phone phone, string name, string format, bool partial, string template = null)
        {
            // The format's number picks the extension and builds the list line Sees waits for: "2"
            // gives "Protocol-B.docx  #Auto_Viw_ProtocolList"; a non-numeric format makes
            // int.Parse throw, and any number other than 1 to 3 is out of the array's range.
            var file = name + "." + new[] { "pdf", "docx", "html" }[int.Parse(format) - 1] + "  #Auto_Viw_ProtocolList";
            // The list holds its add button disabled while it is still busy (a sync of the protocols runs on).
            phone.TapWhenEnabled("Auto_Btn_ProtocolAdd").Sees("Auto_Ent_ProtocolFileName");
            phone.Type("type Auto_Ent_ProtocolFileName " + name);
            // A partial protocol is kind 2, a final one kind 1.
            phone.Type("type Auto_Pck_ProtocolKind " + (partial ? "2" : "1"));
            phone.Type("type Auto_Pck_ProtocolFileFormat " + format);
            // With documents not uploaded yet the app first asks whether to upload them with the protocol: no.
            phone.Type("tap Btn_Continue");
            // Either screen can follow Continue, because the upload question only appears while
            // documents are pending, so both are waited for.
            phone.Until(() => phone.Since().Contains("(ProtocolTemplateListPage)") || phone.Since().Contains("Dlg_QuestionCreateProtocolUploadAttachments"), "the templates or the upload question");
            if (phone.Since().Contains("Dlg_QuestionCreateProtocolUploadAttachments"))
                phone.Type("tap Dlg_No").Sees("(ProtocolTemplateListPage)");
            if (template == null)
            {
                // Without a named template the demo template is used and no download question
                // arises.
                phone.Type("tap Auto_Btn_ProtocolTemplateUseDemoTemplate");
            }
            else
            {
                // A template not on the device yet is downloaded first, when the user agrees.
                phone.Type("tap " + template);
                // A template already on the device gives the protocol at once; otherwise the
                // download question comes first.
                phone.Until(() => phone.Since().Contains(file) || phone.Since().Contains("Dlg_ProtocolTemplateDownload"), "the protocol or the download question");
                if (phone.Since().Contains("Dlg_ProtocolTemplateDownload"))
                    phone.Type("tap Dlg_Yes");
            }

            // Every path ends once the new protocol is in the list.
            phone.Sees(file);
        }

        /// <summary>Taps a protocol in the selection mode (it gets selected) and picks one of the actions it offers.</summary>
        private static Phone Choose(Phone phone, string protocol, string action)
        {
            // Tapping a protocol in selection mode opens the action dialog.
            phone.Type("tap " + protocol).Sees("Dlg_ProtocolSelectAction");
            // The action must be offered before it is tapped.
            phone.Sees(action);
            // The phone is returned so that callers can chain Sees on the action's result.
            return phone.Type("tap " + action);
        }

        /// <summary>The task's mandatory checklist items done (a protocol needs them; F1 does them on the phone, jobs D in full).</summary>
        private static void ChecklistDone(ServerState server)
        {
            // Walks the checklist rows of the partition for the phone's scope and client; OpenTask
            // calls this under the server's Sync lock.
            foreach (var row in server.Partitions[ServerState.PartitionKey(Phone.ScopeId, Phone.ClientId)]["IndmConfirmationChecklistItem"].Values)
            {
                // Only mandatory items are marked done; the others keep their state.
                if ((bool)row["IndmIsMandatory"])
                    row["IndmIsDone"] = true;
            }
        }

        private static string LocalFile(Phone phone, string name)
        {
            // Single throws unless exactly one attachment has this name, so names must be unique
            // on the device.
            var path = (string)phone.Db("select LocalStoragePath from LocalAttachment where Name = $p0", name).Single()[0];
            // Local files lie under local/<ScopeId>/<ClientId>/ in the phone's data folder,
            // followed by the row's LocalStoragePath.
            return Path.Combine(phone.DataFolder, "local", Phone.ScopeId, Phone.ClientId, path);
        }

        /// <summary>Whether a process (the phone's) holds the file open.</summary>
        private static bool IsOpen(string path) => Directory.EnumerateDirectories("/proc").Where(d => char.IsDigit(Path.GetFileName(d)[0]))
            .SelectMany(d => { try { return Directory.GetFiles(Path.Combine(d, "fd")); } catch (Exception) { return Array.Empty<string>(); } })
            .Any(fd => { try { return new FileInfo(fd).LinkTarget == path; } catch (Exception) { return false; } });

        private static bool HasBlob(Phone phone, byte[] content)
        {
            // Read under the server's Sync lock, so the blobs aren't changed by the server while
            // they are scanned; the check is true if any blob's bytes equal the content.
            lock (phone.Server.Sync)
                return phone.Server.Blobs.Values.Any(b => b.Content.AsSpan().SequenceEqual(content));
        }

        /// <summary>The PDF's content streams inflated, read as Latin-1 (its text strings are in there).</summary>
        private static string PdfText(string path)
        {
            // Latin-1 maps each byte to exactly one character, so the stream bodies can be cut out
            // with a regex and turned back into the same bytes.
            var pdf = Encoding.Latin1.GetString(File.ReadAllBytes(path));
            var text = new StringBuilder();
            // The lookbehind stops "endstream" itself from counting as a "stream" start,
            // Singleline lets the body span lines, and the lazy match ends at the first endstream.
            foreach (Match stream in Regex.Matches(pdf, @"(?<!end)stream\r?\n(.*?)endstream", RegexOptions.Singleline))
            {
                // Read as far as it inflates: a stream that is not deflated, or its end, stops the reading.
                using var inflate = new ZLibStream(new MemoryStream(Encoding.Latin1.GetBytes(stream.Groups[1].Value)), CompressionMode.Decompress);
                var buffer = new byte[4096];
                try
                {
                    // Reads 4096-byte chunks until Read returns 0, appending each as Latin-1 text.
                    for (int read; (read = inflate.Read(buffer, 0, buffer.Length)) > 0;)
                        text.Append(Encoding.Latin1.GetString(buffer, 0, read));
                }
                catch (InvalidDataException)
                {
                }
            }

            // The text of all deflated streams, concatenated; streams that can't be inflated add
            // nothing, or only what was read before the error.
            return text.ToString();
        }

        private static string DocxText(string path)
        {
            // A DOCX is a zip archive, and its body text is in the word/document.xml entry.
            using var zip = ZipFile.OpenRead(path);
            using var reader = new StreamReader(zip.GetEntry("word/document.xml").Open());
            // Joins the text of every w:t run with a space, so a value split across two runs gains
            // an extra space and would not match a Contains check.
            return string.Join(" ", Regex.Matches(reader.ReadToEnd(), "<w:t[^>]*>([^<]*)</w:t>").Select(m => m.Groups[1].Value));
        }
    }
}
