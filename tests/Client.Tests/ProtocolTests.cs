using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.AppSettings;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Interfaces.Protocols;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Services;
using DocumentFormat.OpenXml.Packaging;
using PCLExt.FileStorage;
using PCLExt.FileStorage.Folders;
using Prism.Events;
using Xunit;

namespace Client.Tests
{
    public class ProtocolTests
    {
        [Fact]
        public async Task DefaultTemplateIsMergedIntoDocxAndPdfProtocols()
        {
            var report = new MyTaskReport
            {
                TaskName = "Pump overhaul",
                ContactFullName = "Eva Muster",
                SumWorkingTime = "02:30",
                WorkingTimes = new List<WorkingTimeDetail> { new WorkingTimeDetail { Date = "01.12.2026", StartTime = "08:00", EndTime = "10:30", KindOfWork = "Repair" } },
                Materials = new List<MaterialDetail> { new MaterialDetail { ArticleNumber = "A-4711", Name = "Seal ring", Volume = "3" } }
            };
            var settings = new ProtocolSettings(new Lazy<IAppSettingsProvider>(() => Fake.Of<IAppSettingsProvider>()), Fake.Of<IEventAggregator>(), new Lazy<IApplicationSettings>(() => Fake.Of<IApplicationSettings>()));
            var folder = new FolderFromPath(Fake.TempFolder());
            var environment = Fake.Of<ILocalEnvironment>((name, args) => Task.FromResult<IFolder>(folder));
            var builder = new ProtocolBuilder(Fake.Of<IProtocolDataService>((name, args) => Task.FromResult(report)), Fake.Of<IProtocolTemplateService>(),
                Fake.Of<ILocalEnvironmentService>((name, args) => environment), settings, Fake.Of<ILocalizer>(), Fake.Of<IAnalyticLogger>());

            var docx = await builder.GenerateProtocolAsync(Fake.Of<IMyTask>(), folder, ProtocolOutputFormat.Docx, "protocol", default, false);
            string text;
            using (var word = WordprocessingDocument.Open(docx.Path, false))
                text = word.MainDocumentPart.Document.Body.InnerText;
            foreach (var value in new[] { "Pump overhaul", "Eva Muster", "02:30", "08:00", "Repair", "A-4711", "Seal ring" })
                Assert.Contains(value, text);
            Assert.DoesNotContain("TableStart", text);

            var pdf = await builder.GenerateProtocolAsync(Fake.Of<IMyTask>(), folder, ProtocolOutputFormat.Pdf, "protocol", default, false);
            var bytes = File.ReadAllBytes(pdf.Path);
            Assert.Equal("%PDF", System.Text.Encoding.ASCII.GetString(bytes, 0, 4));
            var pages = PdfSharp.Pdf.IO.PdfReader.Open(pdf.Path, PdfSharp.Pdf.IO.PdfDocumentOpenMode.Import).PageCount;
            Assert.True(pages > 0);

            var protocol = Fake.Of<IAttachment>((name, args) => name == "get_LocalStoragePath" ? pdf.Name : null);
            var protocols = new List<IAttachment> { protocol, protocol };
            var merged = await builder.MergeProtocols(new ProtocolMergeParams { Protocols = protocols, OutputFormat = ProtocolOutputFormat.Pdf, IsUseDefault = true, LocalStorageName = "merged" }, folder);
            Assert.True(PdfSharp.Pdf.IO.PdfReader.Open(merged.Path, PdfSharp.Pdf.IO.PdfDocumentOpenMode.Import).PageCount > 2 * pages);
        }
    }
}
