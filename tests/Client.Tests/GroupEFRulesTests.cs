/*
 * Tests for the file and protocol rules. They cover unique attachment names, the scan page's
 * action label, a protocol delete that fails, and which tasks of an order block a summary
 * protocol. Repositories are faked by compiling the expression the service passes to GetAllAsync
 * and applying it to an in-memory array. The query under test therefore filters real rows. The
 * delete test runs its command through HeadlessFormsCollection.OnTheUiThread and records the
 * dialogs it opens.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.DataModelLocal;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.Infrastructure;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Interfaces.Protocols;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models.MyTasks;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Navigation;
using ALTEVO.CALLAREL.Client.Services.Attachments;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.ViewModels;
using ALTEVO.CALLAREL.Client;
using CALLAREL.Host;
using FluentResults;
using Prism.Events;
using Prism.Services;
using Prism.Services.Dialogs;
using WELDAVIK.DataModel.Enums.Confirmation;
using WELDAVIK.DataModel.View;
using WELDAVIK.FileService.Client;
using Xamarin.Essentials.Interfaces;
using Xunit;

namespace Client.Tests
{
    // Groups E/F: the unique-name rule an attachment's metadata save goes through (AttachmentEditViewModel.SaveItemAsync),
    // the label the scan page shows for its action (E5) and which tasks of the order may block a summary protocol
    // (ProtocolGenerationSetupViewModel), and a failed protocol delete.
    [Collection(nameof(HeadlessForms))]
    public class GroupEFRulesTests
    {
        /// <summary>
        /// Builds an AttachmentService whose only working dependency is the LocalAttachment table
        /// holding the given rows.
        /// </summary>
        private static AttachmentService CreateService(params LocalAttachment[] rows)
        {
            // GetAllAsync compiles the filter the service passes and applies it to rows, so the
            // service's own query decides which attachments it sees.
            var table = Fake.Of<ILocalRepository<LocalAttachment>>((name, args) => name == "GetAllAsync"
                ? Task.FromResult<ICollection<LocalAttachment>>(rows.Where(((Expression<Func<LocalAttachment, bool>>)args[0]).Compile()).ToList())
                : null);
            var dataContext = Fake.Of<IAppDataContext>((name, args) => name == "get_LocalAttachment" ? table : null);
            return new AttachmentService(new Lazy<IAppDataContext>(() => dataContext), new Lazy<IMediaService>(() => Fake.Of<IMediaService>()),
                new Lazy<IFileCategoryService>(() => Fake.Of<IFileCategoryService>()), new Lazy<IFileServiceClient>(() => Fake.Of<IFileServiceClient>()),
                new Lazy<ILocalEnvironmentService>(() => Fake.Of<ILocalEnvironmentService>()), new Lazy<IAnalyticLogger>(() => Fake.Of<IAnalyticLogger>()),
                new Lazy<IAttachmentSettings>(() => Fake.Of<IAttachmentSettings>()), new Lazy<ISignatureService>(() => Fake.Of<ISignatureService>()),
                new Lazy<Xamarin.Essentials.Interfaces.IConnectivity>(() => Fake.Of<Xamarin.Essentials.Interfaces.IConnectivity>()),
                Fake.Of<IEventAggregator>(), Fake.Of<ILocalizer>(), Fake.Of<IFileSystemHelper>());
        }

        [Fact]
        public async Task AnAttachmentKeepsItsOwnNameAndTakesACounterOnlyForAnotherAttachmentsName()
        {
            // Two attachments share the task ra1, and a third under ra2 has a name that no
            // attachment of ra1 uses.
            var service = CreateService(
                new LocalAttachment { Id = "a1", Name = "Protocol-C.html", ResourceAllocationId = "ra1" },
                new LocalAttachment { Id = "a2", Name = "Datasheet.pdf", ResourceAllocationId = "ra1" },
                new LocalAttachment { Id = "a3", Name = "Notes.txt", ResourceAllocationId = "ra2" });

            // Renaming a1 to its own current name keeps the name unchanged.
            Assert.Equal("Protocol-C.html", await service.GetUniqueAttachmentName(new Attachment { Id = "a1", Name = "Protocol-C.html", ResourceAllocationId = "ra1" }));
            // a2 of the same task already has this name, so a1 gets the counter suffix "(1)"
            // before the extension.
            Assert.Equal("Datasheet(1).pdf", await service.GetUniqueAttachmentName(new Attachment { Id = "a1", Name = "Datasheet.pdf", ResourceAllocationId = "ra1" }));
            // Notes.txt belongs to an attachment of another task, so a1 can take it unchanged.
            Assert.Equal("Notes.txt", await service.GetUniqueAttachmentName(new Attachment { Id = "a1", Name = "Notes.txt", ResourceAllocationId = "ra1" }));
        }

        [Fact]
        public void E5_TheScanPageShowsTheLabelOfItsOwnFilterAction()
        {
            // The localizer fake returns the asked key, so ActionTypeString shows which resource
            // key the page picked.
            var scan = new CodeScanPageViewModel(new BaseServices(Fake.Of<IPageDialogService>(), Fake.Of<INavigationManager>(),
                Fake.Of<ILocalizer>((name, args) => name == "GetText" ? args[0] : null), Fake.Of<IAnalyticLogger>(), new EventAggregator(), Fake.Of<IApplicationSettings>(),
                Fake.Of<IDialogService>(), Fake.Of<IConnectivity>()));
            // Each assignment of new parameters must switch the label to the key for that action
            // type.
            scan.ScanningParams = new CodeScanParams { CodeScanActionType = CodeScanActionType.FilterTask };
            Assert.Equal("Lbl_QrCodeFilterTask", scan.ActionTypeString);
            scan.ScanningParams = new CodeScanParams { CodeScanActionType = CodeScanActionType.FilterSystems };
            Assert.Equal("Lbl_QrCodeFilterSystem", scan.ActionTypeString);
        }

        // F's protocol list: a delete the protocol service fails is shown to the user and leaves the list not busy.
        [Fact]
        public void AFailedProtocolDeleteIsShownAndLeavesTheListNotBusy()
        {
            var dialogs = new List<string>();
            // The delete is allowed, but DeleteProtocolAsync fails with an IOException.
            var protocols = Fake.Of<IProtocolService>((name, args) => name == "CanDeleteProtocolAsync" ? Task.FromResult(Result.Ok())
                : name == "DeleteProtocolAsync" ? Task.FromException(new IOException("disk gone")) : null);
            var list = new ProtocolListViewModel(new BaseServices(Fake.Of<IPageDialogService>(), Fake.Of<INavigationManager>(),
                Fake.Of<ILocalizer>((name, args) => name == "GetText" ? args[0] : null), Fake.Of<IAnalyticLogger>(), new EventAggregator(), Fake.Of<IApplicationSettings>(),
                HeadlessFormsCollection.RecordingDialogs(dialogs), Fake.Of<IConnectivity>()), new Lazy<IProtocolService>(() => protocols), new Lazy<IEmployeeService>(() => Fake.Of<IEmployeeService>()),
                new Lazy<IApplicationSettings>(() => Fake.Of<IApplicationSettings>()), Fake.Of<ISortSettings>(), Fake.Of<ISyncService>());
            // One selected protocol, which is what the delete command works on.
            list.Items.Reset(new List<IAttachment> { new Attachment { Id = "p1", Name = "Protocol-A.pdf", IsSelected = true } });
            HeadlessFormsCollection.OnTheUiThread(async loop =>
            {
                list.DeleteProtocolsCommand.Execute();
                // Polls IsBusy every 20 ms for up to five seconds so the steps end once the failed
                // delete has been handled.
                for (var waited = 0; waited < 5000 && list.IsBusy; waited += 20)
                    await Task.Delay(20);
            });
            Assert.False(list.IsBusy);
            // Exactly one message dialog is shown for the failure.
            Assert.Equal(new[] { NavigationConstants.MsgDialog }, dialogs);
            // The failed delete leaves the protocol in the list.
            Assert.Single(list.Items);
        }

        [Fact]
        public async Task ASummaryIsBlockedOnlyByTheIncludedTasksWithOpenMandatoryItems()
        {
            // Three tasks of order o1: ra1 is the task the summary is made for, ra2 is finished,
            // and ra3 has only been created.
            var rows = new[]
            {
                new MyTaskView { Id = "ra1", OrderId = "o1", Status = IndmConfirmationStatus.Started },
                new MyTaskView { Id = "ra2", OrderId = "o1", Status = IndmConfirmationStatus.Finished },
                new MyTaskView { Id = "ra3", OrderId = "o1", Status = IndmConfirmationStatus.Created },
            };
            // GetAllAsync applies the filter the service builds to the three rows, so it decides
            // which tasks of the order are checked.
            var view = Fake.Of<ISyncRepository<MyTaskView>>((name, args) => name == "GetAllAsync"
                ? Task.FromResult<ICollection<MyTaskView>>(rows.Where(((Expression<Func<MyTaskView, bool>>)args[0]).Compile()).ToList())
                : null);
            // Ids of tasks whose mandatory checklist items are still open; the checklist fake
            // reports a task done only when its id is absent here.
            var open = new List<string> { "ra2" };
            var checkList = Fake.Of<ICheckListService>((name, args) => name == "IsMandatoryItemsDoneAsync" ? Task.FromResult(!open.Contains(((IMyTask)args[0]).Id)) : null);
            var service = new ProtocolService(Fake.Of<IAppDataContext>((name, args) => name == "get_MyTaskDataView" ? view : null), Fake.Of<IProtocolSettings>(),
                Fake.Of<ILocalEnvironmentService>(), Fake.Of<IAttachmentService>(), Fake.Of<IProtocolBuilder>(), new Lazy<IMediaService>(() => Fake.Of<IMediaService>()),
                Fake.Of<IContactService>(), checkList, Fake.Of<ILocalizer>(), Fake.Of<ISignatureService>(), Fake.Of<IFileNameService>(), Fake.Of<IAnalyticLogger>());
            var task = new MyTask { Id = "ra1", OrderId = "o1" };

            // With ra2 open, the summary is allowed for this pair of flags, so ra2 is not among
            // the tasks checked with them.
            Assert.True((await service.CanGenerateSummaryProtocol(task, false, true)).IsSuccess);
            // The other pair of flags makes the open ra2 block the summary.
            Assert.True((await service.CanGenerateSummaryProtocol(task, true, false)).IsFailed);
            open.Add("ra3");
            // Once ra3 is open as well, the first pair of flags also blocks the summary, so ra3 is
            // among the tasks checked with them.
            Assert.True((await service.CanGenerateSummaryProtocol(task, false, true)).IsFailed);
        }
    }
}
