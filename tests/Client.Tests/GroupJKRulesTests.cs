/*
 * Unit tests run client view models and the mock service request attachment service against fakes
 * made by Fake.Of. The callbacks given here receive each called member's name, with property
 * getters named get_ plus the property, and its arguments, and they return null for every member
 * they do not handle. Services builds the BaseServices that each view model takes. Tests that need
 * the Forms application or its UI thread do their work inside
 * HeadlessFormsCollection.OnTheUiThread, collect results into lists and assert on those lists
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.Attendance;
using ALTEVO.CALLAREL.Client.Interfaces.Calendar;
using ALTEVO.CALLAREL.Client.Interfaces.Filters;
using ALTEVO.CALLAREL.Client.Interfaces.Infrastructure;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Interfaces.ServiceRequest;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Mocks.Services.Attachments;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.Attachments;
using ALTEVO.CALLAREL.Client.Models.Attendance;
using ALTEVO.CALLAREL.Client.Models.ServiceRequest;
using ALTEVO.CALLAREL.Client.Navigation;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.ViewModels;
using ALTEVO.CALLAREL.Client.ViewModels.Attachments;
using ALTEVO.CALLAREL.Client.Views;
using CALLAREL.Host;
using FluentResults;
using PCLExt.FileStorage;
using PCLExt.FileStorage.Folders;
using Prism.Events;
using Prism.Services;
using Prism.Services.Dialogs;
using WELDAVIK.FileService.Client;
using Xamarin.Essentials.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific.AppCompat;
using Xunit;

namespace Client.Tests
{
    // Saving a service request (J3), a demo request's attachments, sending vacations from the list (K4) and the app-wide
    // settings the vacation editor sets (K5; it needs the app's resources, hence the headless collection).
    [Collection(nameof(HeadlessForms))]
    public class GroupJKRulesTests
    {
        /// <summary>
        /// Passing dialogs lets a test record the dialogs that are shown; without it a bare fake
        /// dialog service is used. The localizer's GetText returns its first argument, so every
        /// shown text is its own key, and CurrentCulture is the invariant culture.
        /// </summary>
        private static BaseServices Services(IDialogService dialogs = null) => new BaseServices(
            Fake.Of<IPageDialogService>(),
            Fake.Of<INavigationManager>(),
            Fake.Of<ILocalizer>((name, args) => name == "GetText" ? args[0] : name == "get_CurrentCulture" ? CultureInfo.InvariantCulture : null),
            Fake.Of<IAnalyticLogger>(),
            new EventAggregator(),
            Fake.Of<IApplicationSettings>(),
            dialogs ?? Fake.Of<IDialogService>(),
            Fake.Of<IConnectivity>());

        /// <summary>
        /// Runs the editor's own backup and save steps in an order the test chooses. Every
        /// collaborator except the service request service is a bare fake, so the only effect
        /// observed is the upserts.
        /// </summary>
        private class ServiceRequestEditor : ServiceRequestEditViewModel
        {
            public ServiceRequestEditor(IServiceRequestService service)
                : base(Services(), service, Fake.Of<IServiceRequestSettings>(), Fake.Of<IServiceOrderService>(), Fake.Of<IServiceSystemService>(), Fake.Of<IContactService>())
            {
            }

            // As a failed Send leaves the editor: the backup taken, nothing stored.
            public Task<bool> SaveAfterFailedSend(ServiceRequest request)
            {
                // Setting Item and then calling BackupItem leaves the item equal to its backup, so
                // both requests in the test reach SaveItemAsync unchanged.
                Item = request;
                BackupItem();
                return SaveItemAsync();
            }
        }

        [Fact]
        public async Task SaveStoresARequestNeverStoredEvenUnchangedButSkipsAStoredUnchangedOne()
        {
            // Keeps every request passed to UpsertServiceRequestAsync, in call order, and answers
            // it with Ok; any other call gets null.
            var upserts = new List<IServiceRequest>();
            var service = Fake.Of<IServiceRequestService>((name, args) =>
            {
                if (name != "UpsertServiceRequestAsync")
                    return null;
                upserts.Add((IServiceRequest)args[0]);
                return Task.FromResult(Result.Ok());
            });

            // Unlike the second request, this one is given no Id; it must be upserted exactly once
            // and the save must report true.
            var draft = new ServiceRequest();
            Assert.True(await new ServiceRequestEditor(service).SaveAfterFailedSend(draft));
            Assert.Equal(new IServiceRequest[] { draft }, upserts);

            upserts.Clear();
            // With an Id set, the unchanged request is not upserted at all, yet the save still
            // reports true.
            Assert.True(await new ServiceRequestEditor(service).SaveAfterFailedSend(new ServiceRequest { Id = "sr1" }));
            Assert.Empty(upserts);
        }

        [Fact]
        public async Task ADemoRequestsNewAttachmentIsListedUnderThatRequest()
        {
            // The storage root and the folder the photo is picked from are separate temp folders,
            // so the photo exists outside the root before it is inserted.
            var root = Fake.TempFolder();
            var picked = Fake.TempFolder();
            // The picked file gets real content on disk, one character, because its full path is
            // handed to the service below.
            File.WriteAllText(Path.Combine(picked, "photo.jpg"), "x");
            // Only the members the attachment service reads are answered: the root folder, the
            // current user u1 and the two base folder names.
            var environment = Fake.Of<ILocalEnvironment>((name, args) => name == "GetLocalStorageRootFolderAsync" ? Task.FromResult<IFolder>(new FolderFromPath(root)) : null);
            var environments = Fake.Of<ILocalEnvironmentService>((name, args) => name == "get_CurrentEnvironment" ? environment : name == "get_CurrentUser" ? new UserInfo { Id = "u1" } : null);
            var settings = Fake.Of<IAttachmentSettings>((name, args) => name == "get_LocalStorageActivityAttachmentBaseFolder" ? "Activities" : name == "get_LocalStorageAttachmentBaseFolder" ? "Attachments" : null);
            // Every dependency is lazy, and the file category fake answers every call with a null
            // category.
            var service = new MockServiceRequestAttachmentService(new Lazy<IMediaTools>(() => Fake.Of<IMediaTools>()),
                new Lazy<IFileCategoryService>(() => Fake.Of<IFileCategoryService>((name, args) => Task.FromResult<FileCategory>(null))),
                new Lazy<IFileServiceClient>(() => Fake.Of<IFileServiceClient>()), new Lazy<ILocalEnvironmentService>(() => environments),
                new Lazy<IAnalyticLogger>(() => Fake.Of<IAnalyticLogger>()), new Lazy<IAttachmentSettings>(() => settings),
                new Lazy<IConnectivity>(() => Fake.Of<IConnectivity>()), Fake.Of<ILocalizer>(), Fake.Of<IFileSystemHelper>());
            var request = new ServiceRequest { Id = "sr1" };

            // The media info supplies the picked file's name and its full path.
            var attachment = await service.CreateAttachmentAsync(request, Fake.Of<IMediaInfo>((name, args) => name == "get_FileName" ? "photo.jpg" : name == "get_AppStoragePath" ? Path.Combine(picked, "photo.jpg") : null));
            await service.InsertAttachmentAsync(attachment);

            // Listing by the same request must return exactly the one attachment that was
            // inserted.
            Assert.Equal(new[] { attachment }, await service.GetAttachmentsAsync(request));
        }

        [Fact]
        public void ListSendActsOnItsParameterElseOnTheSelectedVacationElseOnNone()
        {
            // SendVacationRequestAsync and Synchronize both answer Ok, so each send completes; the
            // vacations sent are recorded in order.
            var sent = new List<IVacation>();
            var service = Fake.Of<IVacationService>((name, args) =>
            {
                if (name == "SendVacationRequestAsync")
                    sent.Add((IVacation)args[0]);
                return name is "SendVacationRequestAsync" or "Synchronize" ? Task.FromResult(Result.Ok()) : null;
            });
            var list = new VacationListViewModel(Services(), service, Fake.Of<ICalendarService>(), Fake.Of<IVacationFilterService>(), Fake.Of<ISortSettings>());
            var first = new Vacation { Id = "v1" };
            var second = new Vacation { Id = "v2" };
            // Neither vacation starts out selected.
            list.Items.Reset(new List<IVacation> { first, second });

            // With no parameter and nothing selected, nothing may be sent.
            list.SendToApproveCommand.Execute(null);
            second.IsSelected = true;
            // Still with no parameter, the second vacation is sent because it is now selected.
            list.SendToApproveCommand.Execute(null);
            // A parameter wins over the selection, which still holds the second vacation.
            list.SendToApproveCommand.Execute(first);

            // The first Execute sent nothing, so only two sends appear: the second vacation, then
            // the first.
            Assert.Equal(new IVacation[] { second, first }, sent);
        }

        // J5's attachment list: a delete the attachment service fails is shown to the user and leaves the list not busy.
        [Fact]
        public void AFailedAttachmentDeleteIsShownAndLeavesTheListNotBusy()
        {
            // Collects the names of the dialogs navigated to; the delete fails as a faulted task
            // carrying an IOException.
            var dialogs = new List<string>();
            var service = Fake.Of<IServiceRequestAttachmentService>((name, args) => name == "DeleteAttachmentAsync" ? Task.FromException(new IOException("disk gone")) : null);
            var list = new ServiceRequestAttachmentListViewModel(Services(HeadlessFormsCollection.RecordingDialogs(dialogs)), Fake.Of<ISortSettings>(), new Lazy<IMediaService>(() => Fake.Of<IMediaService>()),
                new Lazy<IConnectivity>(() => Fake.Of<IConnectivity>()), service, new Lazy<IFileNameService>(() => Fake.Of<IFileNameService>()), Fake.Of<ISyncService>(), Fake.Of<IFileSystemHelper>())
            {
                // The request is editable and its one attachment is selected, which gives the
                // delete command something to act on.
                ServiceRequest = new ServiceRequest { Id = "sr1", IsEditable = true },
            };
            list.Items.Reset(new List<IServiceRequestAttachment> { new ServiceRequestAttachment { Id = "a1", IsSelected = true } });
            // The command runs on the UI loop, which then polls every 20 ms, for at most 5000 ms,
            // until PendingOperation is empty again.
            HeadlessFormsCollection.OnTheUiThread(async loop =>
            {
                list.DeleteAttachmentCommand.Execute();
                // PendingOperation is cleared last, in the delete's finally.
                for (var waited = 0; waited < 5000 && !string.IsNullOrEmpty(list.PendingOperation); waited += 20)
                    await Task.Delay(20);
            });
            // Afterwards the list is not busy, exactly one message dialog was shown, and the
            // attachment is still listed.
            Assert.False(list.IsBusy);
            Assert.Equal(new[] { NavigationConstants.MsgDialog }, dialogs);
            Assert.Single(list.Items);
        }

        [Fact]
        public void K5_EachOpeningOfTheVacationEditorLeavesThePauseAndResumeSettingsAsTheFirstDid()
        {
            var seen = new List<(bool, bool, bool)>();
            HeadlessFormsCollection.OnTheUiThread(loop =>
            {
                // Creating App sets Xamarin.Forms.Application.Current, whose Android settings are
                // read after each page is built.
                new App(new PlatformInitializer());
                var android = Xamarin.Forms.Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>();
                // Two pages are built in turn. The three flags read after each build must match:
                // no disappearing event on pause, no appearing event on resume, and the keyboard
                // preserved on resume.
                for (var visit = 0; visit < 2; visit++)
                {
                    new VacationEditPage();
                    seen.Add((android.GetSendDisappearingEventOnPause(), android.GetSendAppearingEventOnResume(), android.GetShouldPreserveKeyboardOnResume()));
                }
                return Task.CompletedTask;
            });
            Assert.Equal(new[] { (false, false, true), (false, false, true) }, seen);
        }
    }
}
