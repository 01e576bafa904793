/*
 * Runs end-to-end scenarios against the app through Phone. Type sends commands such as tap, type,
 * drag or menu, and Sees checks for a text and returns the screen. Until waits for a condition,
 * and Db runs SQL on the app's store. Each test starts its own phone and disposes of it at the
 * end. Some steps read or delete stored files under DataFolder/local/ScopeId/ClientId to check
 * what the app wrote.
 */
using System.IO;
using Xunit;

namespace Jobs.Tests
{
    // Jobs G (coworkers, notes), H (contacts, systems) and I (stock): the README try behind the licence check.
    public class GroupGHITests
    {
        [Fact]
        public void G1_ContactsACoworkerOpensSyncsAndMergesTheirProtocols()
        {
            // using var disposes of the phone when the test ends, even when an assertion fails.
            using var phone = Phone.Start();
            phone.OpenTask("Maintenance");
            phone.Type("tap Tab_CoworkerListContentView");
            phone.Sees("anna-protocol-2.pdf");
            phone.Type("tap Auto_Btn_CoworkerContact");
            // The contact card shows the coworker's phone number and mail address together.
            Assert.Contains("anna.berg@contoso.example", phone.Sees("+49 821 5550300"));
            phone.Type("tap Btn_Close");
            phone.Sees("(MyTaskTabbedPage)");

            // The full sync downloaded Anna's protocols: with their files gone from the phone they can't be merged until synced again.
            foreach (var row in phone.Db("select LocalStoragePath from LocalAttachment where Name like 'anna-protocol-%'"))
                File.Delete(Path.Combine(phone.DataFolder, "local", Phone.ScopeId, Phone.ClientId, (string)row[0]));

            // Each row's select button also answers for the check box inside it: the second row's button is the third match.
            phone.Type("tap Auto_Btn_CoworkerProtocolSelect");
            // The first row's button puts a [x] on the screen.
            phone.Sees("[x]");
            phone.Type("tap Auto_Btn_CoworkerProtocolSelect@3");
            phone.Sees("[x]");
            phone.Type("tap Auto_Btn_CoworkerProtocolMerge");
            // The merge is refused because the selected protocols' local files were deleted above.
            phone.Sees("Err_ProtocolNotDownloaded");
            phone.Type("tap Btn_OK");
            phone.Sees("(MyTaskTabbedPage)");

            phone.Type("tap anna-protocol-1.pdf");
            phone.Sees("[Open] ");
            // Syncing the coworkers fetches the protocols again; the size line shows a file is
            // back.
            phone.Type("tap Auto_Btn_CoworkersSync");
            phone.Sees("pdf • 650 B");
            // Both protocol rows have CloudStatus 1 after the sync.
            Assert.Equal(2L, phone.Db("select count(*) from LocalAttachment where Name like 'anna-protocol-%' and CloudStatus = 1")[0][0]);

            // Anna's box selects her protocols, clears them and selects them again; it shows what its rows show.
            phone.Type("tap Auto_Btn_CoworkerEmployeeSelect");
            // The trailing #id in the screen text ties the mark to the employee box rather than to
            // a protocol row.
            phone.Sees("[x]   #Auto_Btn_CoworkerEmployeeSelect");
            phone.Type("tap Auto_Btn_CoworkerEmployeeSelect");
            // Until is used because the check is that no [x] is left anywhere on the screen, which
            // a single Sees can't express.
            phone.Until(() => !phone.Screen.Contains("[x]"), "Anna's box and her protocols' boxes are cleared");
            phone.Type("tap Auto_Btn_CoworkerEmployeeSelect");
            phone.Sees("[x]   #Auto_Btn_CoworkerEmployeeSelect");
            // A row's own box (its second match) changes Anna's box too.
            phone.Type("tap Auto_Btn_CoworkerProtocolSelect@2");
            // One protocol cleared gives the employee box [-]; selecting it again brings back [x].
            phone.Sees("[-]   #Auto_Btn_CoworkerEmployeeSelect");
            phone.Type("tap Auto_Btn_CoworkerProtocolSelect@2");
            phone.Sees("[x]   #Auto_Btn_CoworkerEmployeeSelect");
            phone.Type("tap Auto_Btn_CoworkerProtocolMerge");
            // With both protocols selected and their files back, the merge opens its setup page.
            phone.Sees("(ProtocolMergeSetupPage)");

            // The second protocol dragged first is merged first, before the signature page.
            var setup = phone.Type("drag anna-protocol-2.pdf anna-protocol-1.pdf").Handled().Screen;
            Assert.True(setup.IndexOf("anna-protocol-2.pdf") < setup.IndexOf("anna-protocol-1.pdf"), setup);
            // The name is typed without an extension; the stored attachment is looked up below
            // with .pdf appended.
            phone.Type("type Auto_Ent_ProtocolFileName Anna merged");
            phone.Type("tap Btn_Continue");
            phone.Sees("(ProtocolSignatureTemplateListPage)");
            phone.Type("tap Auto_Btn_SignatureTemplateUseDemo");
            phone.Sees("(MyTaskTabbedPage)");
            // The task page can show before the merged row exists, so Until polls for the row
            // before its path is read.
            var merged = phone.Until(() => phone.Db("select count(*) from LocalAttachment where Name = 'Anna merged.pdf'")[0][0] is 1L, "the merged protocol is stored")
                .Db("select LocalStoragePath from LocalAttachment where Name = 'Anna merged.pdf'")[0][0];
            var pdf = File.ReadAllText(Path.Combine(phone.DataFolder, "local", Phone.ScopeId, Phone.ClientId, (string)merged));
            // The merged PDF's page tree holds three pages.
            Assert.Contains("/Count 3", pdf);
            // The text filter cartridge replaced must be found and must come before evaporator
            // cleaned, showing the dragged order was kept.
            Assert.InRange(pdf.IndexOf("filter cartridge replaced"), 0, pdf.IndexOf("evaporator cleaned"));
        }

        [Fact]
        public void G2_NotesTabShowsAndCopiesTheTaskNote()
        {
            using var phone = Phone.Start();
            phone.OpenTask("Maintenance");
            phone.Type("tap Tab_NotesContentView");
            phone.Sees("Yearly check according to the contract.");
            phone.Type("tap Auto_Btn_NoneCopy");
            // Copying puts the note text on the clipboard output line.
            phone.Sees("[Clipboard] Yearly check according to the contract.");
        }

        [Fact]
        public void H1_CallsMailsAndSearchesContacts()
        {
            using var phone = Phone.Start();
            phone.Type("menu");
            phone.Type("tap Mnu_Contacts");
            phone.Sees("(ContactListPage)");
            phone.Type("tap \ue0b0");
            // The first element carrying this glyph text is tapped, and the result is a tel: link.
            phone.Sees("tel:+49 89 1234560");
            phone.Type("tap \ue0be");
            phone.Sees("[Email] to: info@mustermann.example");
            phone.Type("tap \ue8b6");
            phone.Sees("Lbl_EnterSearchText");
            // Typing into the search field narrows the list to entries matching the text.
            phone.Type("type Lbl_EnterSearchText weber");
            // Sees returns the whole screen, so the next two asserts check both what is listed and
            // what is not.
            var found = phone.Sees("[entry] weber (");
            Assert.Contains("Julia Weber", found);
            Assert.DoesNotContain("Stadtwerke Nord", found);
            // With the list filtered, the same glyph belongs to the found contact, so the dialled
            // number changes.
            phone.Type("tap \ue0b0");
            phone.Sees("tel:+49 170 5550101");
        }

        [Fact]
        public void H2_ContactDetailCallsAndMails()
        {
            using var phone = Phone.Start();
            phone.Type("menu");
            phone.Type("tap Mnu_Contacts");
            phone.Sees("(ContactListPage)");
            phone.Type("tap Julia Weber");
            phone.Sees("(ContactDetailPage)");
            phone.Type("tap +49 170 5550101");
            phone.Sees("tel:+49 170 5550101");
            phone.Type("tap julia.weber@mustermann.example");
            phone.Sees("[Email] to: julia.weber@mustermann.example");
        }

        [Fact]
        public void H3_BrowsesSystemsAndAddsOneOfACustomer()
        {
            using var phone = Phone.Start();
            phone.Type("tap Auto_Itm_HomePageItem_SystemsMenuItem");
            phone.Sees("Ventilation unit VX-5");
            phone.Type("tap Auto_Btn_SystemAdd");
            phone.Sees("(LoadServiceSystemPage)");
            // @2 selects the second element matching the combo box id.
            phone.Type("type Auto_Cmb_LoadSystemCompany@2 Stadtwerke Nord");
            // The chosen value appears after = in the screen text, confirming the selection.
            phone.Sees("= Stadtwerke Nord");
            phone.Type("tap Auto_Btn_LoadData");
            phone.Sees("Ventilation unit VX-5");
            phone.Type("tap Ventilation unit VX-5");
            // Picking a loaded system returns to the system list, which still shows the system
            // seen before.
            Assert.Contains("Heat pump HP-200", phone.Sees("(ServiceSystemListPage)"));
        }

        [Fact]
        public void H4_SystemDetailOpensMapDocumentAndCopiesTheNote()
        {
            using var phone = Phone.Start();
            phone.Type("tap Auto_Itm_HomePageItem_SystemsMenuItem");
            phone.Sees("Heat pump HP-200");
            phone.Type("tap Heat pump HP-200");
            phone.Sees("(SystemDetailPage)");
            phone.Type("tap \ue55f");
            // The map receives the system's address as one string.
            phone.Sees("[Map] open 'Hauptstraße 12, 80331 München'");
            phone.Type("tap HP200-manual.txt");
            phone.Sees("[Open] ");
            // The document's name has to appear in the output produced since the last check.
            Assert.Contains("HP200-manual.txt", phone.Since());
            phone.Type("tap Btn_Copy_UpperCase");
            phone.Sees("[Clipboard] Basement boiler room");
        }

        [Fact]
        public void I1_GroupsFiltersByWarehouseAndRefusesZeroDays()
        {
            using var phone = Phone.Start();
            phone.Type("tap Auto_Itm_HomePageItem_StockListMenuItem");
            phone.Sees("12/14/2026");
            phone.Type("tap \ue53b");
            phone.Sees("Filter replacement");
            phone.Type("tap \uef4f");
            phone.Sees("(StockListFilterPage)");
            phone.Type("type Auto_Ent_FilterStockListName Van A");
            phone.Type("tap Van M-MM 101.Shelf A");
            // Zero days is outside the allowed range, so the range message appears.
            phone.Type("type Auto_Ent_FilterStockListDays 0");
            phone.Sees("Vld_NumberShouldBeInRange");
            phone.Type("tap Auto_Btn_FilterStockListApply");
            // The Apply tap is refused while the field is invalid.
            phone.Sees("is disabled");
            phone.Type("type Auto_Ent_FilterStockListDays 30");
            phone.Type("tap Auto_Btn_FilterStockListApply");
            var list = phone.Sees("(StockListPage)");
            Assert.Contains("Filter cartridge F-20", list);
            // The warehouse choice keeps the cartridge and drops the seal ring.
            Assert.DoesNotContain("Seal ring 32 mm", list);
            // $p0 is bound to Van A; IsActive 1 shows the applied filter was saved as the active
            // one.
            Assert.Equal(1L, phone.Db("select IsActive from LocalEntityFilter where FilterName = $p0", "Van A")[0][0]);
        }

        [Fact]
        public void I2_ShowsAMaterialByWarehouseAndBatch()
        {
            using var phone = Phone.Start();
            phone.Type("tap Auto_Itm_HomePageItem_ActualStockListMenuItem");
            phone.Sees("Filter cartridge F-20");
            phone.Type("tap Filter cartridge F-20");
            // Opening the material shows batch B-200, and the same screen must list the other
            // locations and batches checked below.
            var screen = phone.Sees("B-200");
            foreach (var text in new[] { "Van M-MM 101", "Shelf A", "B-100", "Main store", "Rack 3" })
                Assert.Contains(text, screen);
        }
    }
}
