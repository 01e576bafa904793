/*
 * Manages the protocol documents attached to tasks: it loads them with their signatures, checks
 * whether an action (generate, sign, delete, email, merge, overwrite, convert) is allowed, and
 * carries out generation, merging, signing and PDF conversion. Storage, synchronisation and
 * attachment records are handled by the attachment service. Document content changes go through
 * the protocol builder, and signature records through the signature service. The Can… checks
 * return a FluentResults Result with a localized error and are separate from the actions; of the
 * actions, only SignProtocolAsync runs a check itself, CanConvertToPdf. Generated and merged files
 * become attachments through _CreateAttachment, which first deletes existing protocols of the same
 * type when AlwaysOverwrite is set.
 */
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.DataModelLocal;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.Email;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Interfaces.Protocols;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.MyTasks;
using ALTEVO.CALLAREL.Client.Services.Protocols;
using FluentResults;
using PCLExt.FileStorage;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using WELDAVIK.DataModel.Enums.Confirmation;
using WELDAVIK.FileService.Client.Services;
using WELDAVIK.DataModel.View;
using System.Linq.Expressions;

namespace ALTEVO.CALLAREL.Client.Services
{
    /// <summary>
    /// Holds no mutable state of its own: every field is a read-only dependency set once in the
    /// constructor, so all persistent state lives behind the injected services.
    /// </summary>
    public class ProtocolService : IProtocolService
    {
        #region Private members
        private readonly IAttachmentService _attachmentservice;
        private readonly IAppDataContext _dataContext;
        private readonly IProtocolSettings _protocolSettings;
        /// <summary>
        /// The media service is resolved only on first access to Value, which happens in
        /// SignProtocolAsync, _CreateAttachment and ConvertToPdf; building the service costs
        /// nothing until one of those runs.
        /// </summary>
        private readonly Lazy<IMediaService> _mediaService;
        private readonly ILocalizer _localizer;
        private readonly ISignatureService _signatureService;
        private readonly IProtocolBuilder _protocolBuilder;
        private readonly IContactService _contactService;
        private readonly ICheckListService _checkListService;
        private readonly ILocalEnvironmentService _environmentService;
        private readonly IFileNameService _fileNameService;
        private readonly IAnalyticLogger _logger;
        #endregion

        #region Constructors
        /// <summary>
        /// Every dependency is rejected when null; the logger goes through Ensure.NotNull while the
        /// others throw ArgumentNullException directly.
        /// </summary>
        public ProtocolService(IAppDataContext dataContext,
                               IProtocolSettings protocolSettings,
                               ILocalEnvironmentService localEnvironmentService,
                               IAttachmentService attachmentservice,
                               IProtocolBuilder protocolBuilder,
                               Lazy<IMediaService> mediaService,
                               IContactService contactService,
                               ICheckListService checkListService,
                               ILocalizer localizer,
                               ISignatureService signatureService,
                               IFileNameService fileNameService,
                               IAnalyticLogger logger)
        {
            _dataContext = dataContext ?? throw new ArgumentNullException(nameof(dataContext));
            _localizer = localizer ?? throw new ArgumentNullException(nameof(localizer));
            _protocolSettings = protocolSettings ?? throw new ArgumentNullException(nameof(protocolSettings));
            _protocolBuilder = protocolBuilder ?? throw new ArgumentNullException(nameof(protocolBuilder));
            _attachmentservice = attachmentservice ?? throw new ArgumentNullException(nameof(attachmentservice));
            _mediaService = mediaService ?? throw new ArgumentNullException(nameof(mediaService));
            _signatureService = signatureService ?? throw new ArgumentNullException(nameof(signatureService));
            _contactService = contactService ?? throw new ArgumentNullException(nameof(contactService));
            _checkListService = checkListService ?? throw new ArgumentNullException(nameof(checkListService));
            _environmentService = localEnvironmentService ?? throw new ArgumentNullException(nameof(localEnvironmentService));
            _fileNameService = fileNameService ?? throw new ArgumentNullException(nameof(fileNameService));
            _logger = Ensure.NotNull(logger, nameof(logger));
        }
        #endregion

        #region Public properties

        /// <summary>
        /// Mirrors the attachment service's flag, because protocols are synchronised as ordinary
        /// attachments.
        /// </summary>
        public bool IsSynchronizing => _attachmentservice.IsSynchronizing;

        #endregion

        #region Public methods

        public async Task<IAttachment> GetProtocolAsync(string protocolId)
        {
            // A missing attachment returns null before any signature lookup is attempted.
            var protocol = await _attachmentservice.GetAttachmentAsync(protocolId);
            if (protocol == null)
                return null;

            // load signatures
            protocol.Signatures = await _signatureService.GetSignaturesAsync(protocol);

            // The Signatures collection is replaced with what the signature service returns, so
            // any signatures previously held on the object are dropped.
            return protocol;
        }

        public async Task<ICollection<IAttachment>> GetProtocolsAsync(IMyTask myTask)
        {
            // Both full and partial protocols of the task are returned; signatures are then
            // fetched one protocol at a time, one awaited call each.
            ICollection<IAttachment> protocols = await _attachmentservice.GetAttachmentsAsync(myTask,
                IndmAttachmentType.Protocol,
                IndmAttachmentType.PartialProtocol);

            // load signatures
            foreach (var protocol in protocols)
            {
                protocol.Signatures = await _signatureService.GetSignaturesAsync(protocol);
            }
            return protocols;
        }

        public async Task<ICollection<IAttachment>> GetProtocolsForOrderAsync(IMyTask myTask)
        {
            // Unlike GetProtocolsAsync, this uses the order-wide lookup and asks only for full
            // protocols, so partial protocols are left out.
            ICollection<IAttachment> protocols = await _attachmentservice.GetAttachmentsForOrderAsync(myTask, IndmAttachmentType.Protocol);

            // load signatures for each protocol
            foreach (var protocol in protocols)
            {
                protocol.Signatures = await _signatureService.GetSignaturesAsync(protocol);
            }
            return protocols;
        }

        /// <summary>
        /// Plain pass-through; exceptions from the attachment service reach the caller unchanged,
        /// which GetEmailDataAsync relies on to tell a missing cloud file from other failures.
        /// </summary>
        public async Task<string> GetDownloadLinkAsync(IAttachment protocol, TimeSpan linkLifeTime)
        {
            return await _attachmentservice.GetDownloadLinkAsync(protocol, linkLifeTime);
        }

        public async Task<string> GetProtocolNameProposal(IMyTask myTask)
        {
            // Without a task the name is "Protocol_" followed by the local date as year, month and
            // day digits with no separators.
            if (myTask is null)
                return $"Protocol_{DateTime.Now:yyyyMMdd}"; // there can't be problem with name as generateProtocolParams.Name is not set and it is probably summary protocol

            // With a task the display file name comes from the file-name service and is cleaned so
            // it can be used as a file name.
            return (await _fileNameService.GetProtocolNameOptionsFor(myTask)).DisplayFileName.ToCleanFileName().ToCleanFileName();
        }

        /// <summary>
        /// Returns contacts for signing protocol 
        /// </summary>
        /// <param name="myTask"></param>
        /// <returns></returns>
        public async Task<Result<List<IContact>>> GetCustomerContactsWhichCanSign(IMyTask myTask)
        {
            // Service tasks take every contact of the task's system; other tasks take at most the
            // one contact referenced by ContactId. An empty list is still a successful result.
            var results = new List<IContact>();
            // myTask is dereferenced here directly, so a null task throws before any lookup.
            if (myTask.IsService)
            {
                // Only the service-system lookup is guarded: a failure is logged with high
                // priority and turned into a failed Result with a localized message. An exception
                // from GetContactAsync in the other branch propagates to the caller.
                try
                {
                    var contacts = await _contactService.GetContactsForServiceSystemAsync(myTask?.System?.Id);
                    if (!contacts.IsNullOrEmpty())
                    {
                        results.AddRange(contacts);
                    }
                }
                catch (Exception exc)
                {
                    _logger.Log(AnalyticsName.Error, nameof(ProtocolService) + "." + nameof(GetCustomerContactsWhichCanSign) + " failed", exc, LogPriority.High);
                    return Result.Fail(new Error(_localizer.GetText(AppResources.Err_ContactsForSignLoadFailed)).CausedBy(exc)).Log(AnalyticsName.DataLoad);
                }
            }
            else
            {
                if (myTask.ContactId != null)
                {
                    var contact = await _contactService.GetContactAsync(myTask.ContactId);
                    if (contact != null)
                    {
                        results.Add(contact);
                    }
                }
            }

            return Result.Ok(results);
        }

        /// <summary>
        /// Determine if protocol can be generated
        /// </summary>
        /// <param name="myTaskItem"></param>
        /// <returns></returns>
        public async Task<Result> CanGenerateProtocol(IMyTask myTaskItem)
        {
            // The only condition checked is that every mandatory checklist item of the task is
            // done; CanGenerateSummaryProtocol reuses this check for each other task of the order.
            Ensure.NotNull(myTaskItem);

            var isAllCheckListItemsDone = await _checkListService.IsMandatoryItemsDoneAsync(myTaskItem);
            if (!isAllCheckListItemsDone)
            {
                return Result.Fail(new Error(_localizer.GetText(AppResources.Msg_ProcessAllMandatoryCheckListItems)));
            }

            return Result.Ok();
        }

        /// <summary>
        /// Determine if protocol can be signed
        /// </summary>
        /// <param name="protocol"></param>
        /// <returns></returns>
        public async Task<Result> CanSignProtocol(IAttachment protocol, SingerRoleType roleType)
        {
            Ensure.NotNull(protocol);

            if (protocol.CloudStatus == AttachmentCloudStatus.ToDownload || !await ExistsOnLocalStorageAsync(protocol))
            {
                return Result.Fail(new Error(_localizer.GetText(AppResources.Err_ProtocolNotDownloaded, protocol.Name)));
            }

            // Each role may sign once. An existing signature with the same role blocks a second
            // one, while a signature of the other role does not.
            switch (roleType)
            {
                case SingerRoleType.User:
                    if (protocol.Signatures.FirstOrDefault(t => t.SignerRole == SingerRoleType.User) == null)
                    {
                        return Result.Ok();
                    }

                    return Result.Fail(new Error(_localizer.GetText(AppResources.Err_ProtocolUserAllreadySigned)));

                case SingerRoleType.Customer:
                    if (protocol.Signatures.FirstOrDefault(t => t.SignerRole == SingerRoleType.Customer) == null)
                    {
                        return Result.Ok();
                    }

                    return Result.Fail(new Error(_localizer.GetText(AppResources.Err_ProtocolCustomerAllreadySigned)));

                default:
                    // A role outside User and Customer throws instead of returning a failed
                    // Result.
                    throw new UnexpectedEnumValueException<SingerRoleType>(roleType);
            }
        }

        public async Task<bool> CanAutoSignAsync(SignatureParams signatureParams)
        {
            // Auto-signing applies only to the User role and only when a signer id is known; any
            // other combination returns false without touching storage.
            if (signatureParams.SignerId.IsNullOrEmpty() || signatureParams.SignerRole != SingerRoleType.User)
            {
                return false;
            }

            var image = await _dataContext.LocalSignatureImage.GetAsync(signatureParams.SignerId);
            // The AutoSignUser setting must be on and a stored signature image with at least one
            // byte must exist for that signer id.
            if (_protocolSettings.AutoSignUser && image?.Image != null && image.Image.Length > 0)
            {
                return true;
            }

            return false;
        }

        public Result CanSyncProtocolAsync(IAttachment protocol)
        {
            return Result.Ok();
        }

        public bool CanDownload(IAttachment protocol, bool ignoreConnectionSettings = false)
        {
            // Plain pass-through; ignoreConnectionSettings is forwarded as given.
            return _attachmentservice.CanDownload(protocol, ignoreConnectionSettings);
        }

        /// <summary>
        /// Returns an already completed task, since every check here is synchronous.
        /// </summary>
        public Task<Result> CanDeleteProtocolAsync(IAttachment protocol, IMyTask myTask)
        {
            // A finished task blocks deletion unless the settings allow it. This check runs before
            // the author check, so on a finished task its message is the one reported.
            if (myTask.Status == IndmConfirmationStatus.Finished &&
                !_protocolSettings.CanDeleteProtocolOnFinishedTask)
            {
                return Task.FromResult(Result.Fail(new Error(
                    _localizer.GetText(AppResources.Err_ProtocolDeleteTaskFinished, protocol.Name))));
            }

            // Only the creator may delete: the protocol's CreatorId must equal the current creator
            // id from the attachment service.
            if (protocol.CreatorId != _attachmentservice.GetCurrentCreatorId())
            {
                return Task.FromResult(Result.Fail(new Error(_localizer.GetText(AppResources.Err_ProtocolDeleteDifferentAuthor))));
            }

            return Task.FromResult(Result.Ok());
        }

        public Result CanEmailProtocolAsync(IAttachment protocol)
        {
            // Only a protocol still waiting for upload is blocked, since it has no cloud copy to
            // link to; the error is the typed ProtocolNotUploadedError, which carries the protocol
            // name.
            if (protocol.CloudStatus == AttachmentCloudStatus.ToUpload)
            {
                return Result.Fail(new ProtocolNotUploadedError(protocol.Name));
            }

            return Result.Ok();
        }

        public async Task<Result> CanMergeProtocol(IAttachment protocol)
        {
            // Only partial protocols can be merged, and, as with signing, the file must already be
            // on the device.
            if (protocol.AttachmentType != IndmAttachmentType.PartialProtocol)
            {
                return Result.Fail(new Error(_localizer.GetText(AppResources.Err_ProtocolOnlyPartialCanMerge, protocol.Name)));
            }

            if (protocol.CloudStatus == AttachmentCloudStatus.ToDownload || !await ExistsOnLocalStorageAsync(protocol))
            {
                return Result.Fail(new Error(_localizer.GetText(AppResources.Err_ProtocolNotDownloaded, protocol.Name)));
            }

            return Result.Ok();
        }

        public async Task<Result> CanOverwriteProtocol(IMyTask myTask, IndmAttachmentType attachmentType)
        {
            // The check matters only with AlwaysOverwrite on, because then _CreateAttachment
            // deletes every existing protocol of this type. It fails as soon as any of them
            // carries a user or customer signature; with the setting off it always succeeds.
            if (_protocolSettings.AlwaysOverwrite)
            {
                if ((await GetProtocolsAsync(myTask)).Where(x => x.AttachmentType == attachmentType).ToList().Any(x => x.IsSignedByCustomer || x.IsSignedByUser))
                {
                    return Result.Fail(new SignedProtocolWriteError());
                }
            }

            return Result.Ok();
        }

        public Result CanConvertToPdf(IAttachment protocol)
        {
            // Conversion is limited to attachments whose media type is Document; other media types
            // fail with a localized explanation.
            if (protocol.MediaType != MediaTypeEnum.Document)
            {
                return Result.Fail(new Error(_localizer.GetText(AppResources.Dlg_ProtocolConversionLimitation)));
            }

            return Result.Ok();
        }

        public async Task<bool> ExistsOnLocalStorageAsync(IAttachment protocol)
        {
            return await _attachmentservice.ExistsOnLocalStorage(protocol);
        }

        public async Task<bool> ShouldRequestDownloadAsync(IAttachment protocol)
        {
            // This is the same condition that CanSignProtocol and CanMergeProtocol report as "not
            // downloaded".
            return protocol.CloudStatus == AttachmentCloudStatus.ToDownload
                   || !await _attachmentservice.ExistsOnLocalStorage(protocol);
        }

        public async Task<Result> CanGenerateSummaryProtocol(IMyTask myTaskItem, bool isIncludeFinished, bool isIncludeUnfinished)
        {
            // The other tasks of the same order that the summary includes are checked; the current
            // task itself is excluded.
            var orderMyTasks = (await _dataContext.MyTaskDataView.GetAllAsync(x => x.OrderId == myTaskItem.OrderId && x.Id != myTaskItem.Id))
                .Where(x => isIncludeFinished && x.Status == IndmConfirmationStatus.Finished
                            || isIncludeUnfinished && (x.Status == IndmConfirmationStatus.Created || x.Status == IndmConfirmationStatus.Started)).ToList();

            // Example: isIncludeFinished true and isIncludeUnfinished false keeps only Finished
            // tasks, dropping Created and Started ones. With both flags false no task is checked
            // and the result is Ok.
            Result result = Result.Ok();
            foreach (MyTaskView task in orderMyTasks)
            {
                // A new MyTask carrying only the view row's Id is passed to the checklist check.
                MyTask dummyTask = new MyTask { Id = task.Id };
                // The first task with open mandatory items stops the loop and returns a
                // summary-specific message instead of the single-task one.
                if ((await CanGenerateProtocol(dummyTask)).IsFailed)
                {
                    return Result.Fail(new Error(_localizer.GetText(AppResources.Msg_ProcessAllMandatoryCheckListItemsSummary)));
                }
            }

            return result;
        }

        public async Task SyncProtocolsAsync(ICollection<IAttachment> protocols,
            bool ignoreConnectionSettingsAttachmentInfo = false,
            bool ignoreConnectionSettingsAttachmentContent = false)
        {
            // Plain pass-through; unlike SyncProtocolAsync, no duplicate local rows are updated
            // here.
            await _attachmentservice.SyncAttachmentsAsync(protocols, ignoreConnectionSettingsAttachmentInfo, ignoreConnectionSettingsAttachmentContent);
        }

        public async Task SyncProtocolAsync(IAttachment protocol,
            bool ignoreConnectionSettingsAttachmentInfo = false,
            bool ignoreConnectionSettingsAttachmentContent = false)
        {
            // The attachment is synchronised first so that its local paths and cloud status are
            // current before they are copied below.
            await _attachmentservice.SyncAttachmentAsync(protocol, ignoreConnectionSettingsAttachmentInfo, ignoreConnectionSettingsAttachmentContent);

            // Several local attachment rows can point to the same online storage URL. Each of them
            // is given the local paths and cloud status of the protocol just synchronised, and
            // each is saved separately.
            if (protocol.AttachmentType == IndmAttachmentType.Protocol || protocol.AttachmentType==IndmAttachmentType.PartialProtocol)
            {
                //update local storage path of duplicated entries 
                var duplicatedAttachments = (await _dataContext.LocalAttachment.GetAllAsync(x => x.OnlineStorageUrl == protocol.OnlineStorageUrl && x.Id != protocol.Id)).ToList();
                foreach (var duplicatedAttachment in duplicatedAttachments)
                {
                    duplicatedAttachment.LocalStoragePath = protocol.LocalStoragePath;
                    duplicatedAttachment.LocalLibraryStoragePath = protocol.LocalLibraryStoragePath;
                    duplicatedAttachment.CloudStatus = protocol.CloudStatus;
                    await _dataContext.LocalAttachment.UpdateAsync(duplicatedAttachment);
                }
            }
        }

        public async Task OpenProtocolAsync(IAttachment protocol)
        {
            await _attachmentservice.OpenAttachmentAsync(protocol);
        }

        public async Task<EmailBodyData> GetEmailDataAsync(List<IAttachment> protocols, IMyTask myTask)
        {
            // A null or empty protocol list yields null instead of an email body.
            if (protocols.IsNullOrEmpty())
                return null;

            // myTask is used directly from here on, so it must not be null when there are
            // protocols.
            EmailBodyData emailData = new EmailBodyData
            {
                AppUserFullName = _environmentService.CurrentUser.FullName,
                Subject = _localizer.GetText(AppResources.Eml_ProtocolSubject, myTask.Reference, myTask.Name),
                Title = _localizer.GetText(AppResources.Eml_ProtocolTitle, myTask.OrderItemName),
                Content = _localizer.GetText(AppResources.Eml_ProtocolContent),
                OrderItemName = myTask.OrderItemName,
                OrderName = myTask.Reference,
                TaskName = myTask.Name,
                AttachmentLinks = new List<EmailAttachment>()
            };

            var contactsForSystem = await _contactService.GetContactsForServiceSystemAsync(myTask.System?.Id);
            var recipientsForSystem = _contactService.GetPeopleEmailRecipients(contactsForSystem);
            // Direct recipients are only the contacts of the task's system, deduplicated by email
            // address.
            emailData.Recipients = recipientsForSystem.DistinctBy(t => t.Email).ToList();

            var contactsOfCompany = await _contactService.GetContactsOfCompany(myTask.Company);
            var peopleEmailRecipients = _contactService.GetPeopleEmailRecipients(contactsOfCompany);

            List<Recipient> possibleRecipients = new List<Recipient>();
            possibleRecipients.AddRange(recipientsForSystem);
            possibleRecipients.AddRange(peopleEmailRecipients);
            // Possible recipients are system contacts followed by company contacts, deduplicated
            // by email. Because system recipients are added first, on a shared address the system
            // entry is the one kept.
            emailData.PossibleRecipients = possibleRecipients.DistinctBy(t => t.Email).ToList();

            foreach (var protocol in protocols)
            {
                // A failed link does not abort the email: a file missing in the cloud gets its own
                // text, and any other exception gets a text that includes the exception message.
                string link = string.Empty;
                try
                {
                    // The link lifetime is whole days from the settings; a setting of 7 gives a
                    // link valid for seven days.
                    link = await GetDownloadLinkAsync(protocol, TimeSpan.FromDays(_protocolSettings.DownloadLinkLifeTimeDays)); ;
                }
                catch (FileNotExistsException)
                {
                    link = _localizer.GetText(AppResources.Eml_ProtocolNotExistsInCloud);
                }
                catch (Exception exc)
                {
                    link = _localizer.GetText(AppResources.Eml_ProtocolGetFileLinkError, exc.Message);
                }

                // The local path is filled only when the file exists on the device, otherwise it
                // stays empty.
                string localStorageFilePath = (await _attachmentservice.ExistsOnLocalStorage(protocol)) ? await _attachmentservice.GetFullLocalStoragePathAsync(protocol) : string.Empty;

                emailData.AttachmentLinks.Add(new EmailAttachment { Name = protocol.Name, Link = link, LocalPath = localStorageFilePath });
            }

            return emailData;
        }
        #endregion

        public async Task DeleteProtocolAsync(IAttachment protocol)
        {
            // Plain pass-through to the attachment service's delete.
            await _attachmentservice.DeleteAttachmentAsync(protocol);
        }

        public async Task<bool> DownloadFromCloudStorageAsync(IAttachment attachment, bool deleteLocalIfRemoteNotExists = true)
        {
            // Delegates to the attachment service and returns its success flag.
            return await _attachmentservice.DownloadContentFromCloudAsync(attachment);
        }


        public async Task<IAttachment> GenerateProtocolAsync(ProtocolGenerationParams generationParams)
        {
            // The parameters and their task are required; everything else is passed to the builder
            // as given.
            Ensure.NotNull(generationParams);
            Ensure.NotNull(generationParams.MyTask);

            // The generated file is written straight into the attachment service's local storage
            // folder, so the new attachment can refer to it in place.
            IFolder localStorageFolder = await _attachmentservice.GetLocalStorageFolder();

            IFile protocolFile;
            // Template takes precedence over PickedTemplate; when neither is set, the builder
            // overload without a template is used.
            if (generationParams.Template != null)
            {
                protocolFile = await _protocolBuilder.GenerateProtocolAsync(generationParams.MyTask,
                    generationParams.Template,
                    localStorageFolder,
                    generationParams.OutputFormat,
                    generationParams.LocalStorageFileName,
                    generationParams.UsageType,
                    generationParams.IsSummaryProtocol,
                    generationParams.IsSummaryProtocolIncludeFinished,
                    generationParams.IsSummaryProtocolIncludeUnfinished);
            }
            else if (generationParams.PickedTemplate != null)
            {
                protocolFile = await _protocolBuilder.GenerateProtocolAsync(generationParams.MyTask,
                    generationParams.PickedTemplate,
                    localStorageFolder,
                    generationParams.OutputFormat,
                    generationParams.LocalStorageFileName,
                    generationParams.UsageType,
                    generationParams.IsSummaryProtocol,
                    generationParams.IsSummaryProtocolIncludeFinished,
                    generationParams.IsSummaryProtocolIncludeUnfinished);
            }
            else
            {
                protocolFile = await _protocolBuilder.GenerateProtocolAsync(generationParams.MyTask,
                     localStorageFolder,
                     generationParams.OutputFormat,
                     generationParams.LocalStorageFileName,
                     generationParams.UsageType,
                     generationParams.IsSummaryProtocol,
                     generationParams.IsSummaryProtocolIncludeFinished,
                     generationParams.IsSummaryProtocolIncludeUnfinished);
            }

            // A null or missing output file returns null and creates no attachment.
            if (protocolFile != null && protocolFile.Exists)
            {
                // The attachment name is the requested name plus the extension of the generated
                // file: Name "Report" with a file ending ".docx" gives "Report.docx".
                var attachmentName = $"{generationParams.Name}{Path.GetExtension(protocolFile.Path)}";
                return await _CreateAttachment(protocolFile, generationParams.MyTask, generationParams.Kind, generationParams.UsageType, attachmentName);
            }

            return null;
        }

        #region Merge
        public async Task<IAttachment> MergeProtocolsAsync(ProtocolMergeParams mergeParams)
        {
            Ensure.NotNull(mergeParams);
            Ensure.NotNull(mergeParams.MyTask);

            // A null or empty protocol list throws ArgumentNullException, even when the list
            // exists but is empty.
            if (mergeParams.Protocols.IsNullOrEmpty())
            {
                throw new ArgumentNullException(nameof(mergeParams.Protocols));
            }

            IFolder localStorageFolder = await _attachmentservice.GetLocalStorageFolder();

            // The builder produces the merged file. From here on the flow matches generation: the
            // file must exist, and _CreateAttachment turns it into an attachment.
            IFile protocolFile = await _protocolBuilder.MergeProtocols(mergeParams, localStorageFolder);

            if (protocolFile != null && protocolFile.Exists)
            {
                var attachmentName = $"{mergeParams.Name}{Path.GetExtension(protocolFile.Path)}";
                return await _CreateAttachment(protocolFile, mergeParams.MyTask, mergeParams.Kind, mergeParams.UsageType, attachmentName);
            }

            return null;
        }
        #endregion

        #region Sign protocol
        public async Task<IAttachment> SignProtocolAsync(SignatureParams signatureParams)
        {
            Ensure.NotNull(signatureParams);
            Ensure.NotNull(signatureParams.Protocol);
            Ensure.NotNull(signatureParams.MyTask);

            // A signer must be identifiable by id or by name; only both being empty throws.
            if (signatureParams.SignerId.IsNullOrEmpty() && signatureParams.SignerName.IsNullOrEmpty())
            {
                throw new InvalidDataException($"Unable to identify the signer. Id and signer full name is empty");
            }

            bool isSuccess = false;
            IAttachment protocol = signatureParams.Protocol;

            // The signature object is created before the image is written but is stored only after
            // the builder reports a successful write.
            var signature = _signatureService.CreateSignature(signatureParams);

            // The image stream is disposed after writing. A null or empty stream throws, which is
            // the case for a non-auto-signed signer who supplied no image.
            using (Stream signatureImageStream = await _GetSignatureImageStreamAsync(signatureParams))
            {
                if (signatureImageStream.IsNullOrEmpty())
                {
                    throw new InvalidDataException($"Unable to load image with signature");
                }

                isSuccess = await _protocolBuilder.WriteSignature(protocol, signature, signatureImageStream);
            }

            // When the write fails, nothing is stored and the protocol object is left without the
            // new signature.
            if (isSuccess)
            {
                // Order matters: the signature is saved, added in memory, and then the attachment
                // metadata is refreshed from the file. If that refresh fails, both the in-memory
                // entry and the stored signature are removed and the exception is rethrown.
                await _signatureService.UpsertSignatureAsync(signature);

                protocol.Signatures.Add(signature);
                try
                {
                    string localStoragePath = await _attachmentservice.GetFullLocalStoragePathAsync(protocol);
                    var mediaInfo = _mediaService.Value.GetMediaInfo(localStoragePath, protocol.Name);
                    protocol.LastUpdatedAt = DateTimeOffset.Now;
                    await _attachmentservice.UpdateAttachmentAsync(protocol, mediaInfo);
                }
                catch (Exception e)
                {
                    protocol.Signatures.Remove(signature);
                    await _signatureService.DeleteSignatureAsync(signature);
                    throw e;
                }
            }

            // Once both user and customer have signed, the settings allow it and the protocol is a
            // Document, the signed file is converted and the PDF attachment is returned instead of
            // the original.
            if (_protocolSettings.AutoConvertToPdfWhenSigned && protocol.IsSignedByUser && protocol.IsSignedByCustomer && CanConvertToPdf(protocol).IsSuccess)
                return await ConvertToPdf(signatureParams.MyTask, protocol);

            return protocol;
        }


        /// <summary>
        /// Picks where the signature image comes from: the signer's stored image, a newly supplied
        /// image, or nothing.
        /// </summary>
        private async Task<Stream> _GetSignatureImageStreamAsync(SignatureParams signatureParams)
        {
            // With no image supplied, an auto-signed user gets their stored image by signer id;
            // any other signer gets null, which SignProtocolAsync turns into an
            // InvalidDataException.
            if (signatureParams.SignatureImage.IsNullOrEmpty())
            {
                if ((_protocolSettings.AutoSignUser && signatureParams.SignerRole == SingerRoleType.User))
                {
                    Stream signatureStream = await _signatureService.GetSignatureImageStreamAsync(signatureParams.SignerId);
                    return signatureStream;
                }
                else
                {
                    return null;
                }
            }

            // A supplied image from an auto-signed user is saved as their stored image first, so
            // later auto-signing can reuse it; the stream is built from the saved result.
            if ((_protocolSettings.AutoSignUser && signatureParams.SignerRole == SingerRoleType.User))
            {
                var signatureImage = await _signatureService.UpsertSignatureImageAsync(signatureParams.SignerId, signatureParams.SignatureImage);
                return new MemoryStream(signatureImage.Image);
            }

            // Otherwise the supplied bytes are used as they are and nothing is stored.
            return new MemoryStream(signatureParams.SignatureImage);
        }

        #endregion

        #region Attachments

        private async Task<IAttachment> _CreateAttachment(IFile protocolFile, IMyTask myTask, ProtocolKind protocolKind, IndmAttachmentUsageType indmAttachmentUsageType, string attachmentName)
        {
            // ProtocolKind.Partial maps to PartialProtocol; every other kind maps to a full
            // Protocol.
            IndmAttachmentType indmAttachmentType = protocolKind == ProtocolKind.Partial ? IndmAttachmentType.PartialProtocol : IndmAttachmentType.Protocol;

            IMediaInfo mediaInfo;

            // With AlwaysOverwrite on, every existing attachment of this type on the task is
            // deleted before the new one is created, signed or not; CanOverwriteProtocol is the
            // check that reports signed ones.
            if (_protocolSettings.AlwaysOverwrite)
            {
                var attachments = await _attachmentservice.GetAttachmentsAsync(myTask, indmAttachmentType);
                foreach (var attachment in attachments)
                {
                    await _attachmentservice.DeleteAttachmentAsync(attachment);
                }
            }

            // Media info comes from the file's real path but carries the attachment name built by
            // the caller.
            mediaInfo = _mediaService.Value.GetMediaInfo(protocolFile.Path, attachmentName);

            // The record is inserted only when creation returned an object; a null result is
            // passed back to the caller unchanged.
            var protocol = await _attachmentservice.CreateAttachmentAsync(myTask, mediaInfo, indmAttachmentType);
            if (protocol != null)
            {
                protocol.UsageType = indmAttachmentUsageType;
                await _attachmentservice.InsertAttachmentAsync(protocol);
            }

            return protocol;
        }
        #endregion

        #region Convert
        public async Task<IAttachment> ConvertToPdf(IMyTask myTask, IAttachment protocol)
        {
            IFolder localStorageFolder = await _attachmentservice.GetLocalStorageFolder();

            // The builder writes the PDF into the same local storage folder used for generation.
            IFile pdfProtocolFile = await _protocolBuilder.ConvertToPdf(protocol, localStorageFolder);

            // A missing output returns null and leaves the source attachment untouched.
            if (!pdfProtocolFile.Exists)
                return null;

            IAttachment newProtocol;

            try
            {
                // The new name keeps the source name with its extension replaced by
                // AppConstants.FileExtensionPdf, so "Report.docx" keeps "Report" as its base.
                string pdfFileName = Path.ChangeExtension(protocol.Name, AppConstants.FileExtensionPdf);
                IMediaInfo mediaInfo = _mediaService.Value.GetMediaInfo(pdfProtocolFile.Path, pdfFileName);

                // The PDF keeps the source's attachment type, usage type and note, so it takes the
                // source's place in the task's protocol lists.
                newProtocol = await _attachmentservice.CreateAttachmentAsync(myTask, mediaInfo, protocol.AttachmentType);
                if (newProtocol != null)
                {
                    newProtocol.UsageType = protocol.UsageType;
                    newProtocol.Note = protocol.Note;
                    await _attachmentservice.InsertAttachmentAsync(newProtocol);

                    newProtocol.Signatures = new List<ISignature>();

                    // Every signature is copied onto the new attachment and stored, and the
                    // attachment is updated once after all copies are added.
                    foreach (ISignature signatureOriginal in protocol.Signatures)
                    {
                        ISignature signature = _signatureService.CopySignature(signatureOriginal, newProtocol);

                        await _signatureService.UpsertSignatureAsync(signature);
                        newProtocol.Signatures.Add(signature);
                    }

                    await _attachmentservice.UpdateAttachmentAsync(newProtocol);
                }
            }
            catch (Exception e)
            {
                // If there was an exception, delete the converted file created
                try
                {
                    // Deleting the PDF is best effort: a failure here is swallowed so the original
                    // exception is the one rethrown.
                    await pdfProtocolFile.DeleteAsync();
                }
                catch { }

                throw e;
            }

            // delete source attachment
            if (newProtocol != null && _protocolSettings.DeleteSourceAfterConversion)
            {
                await DeleteProtocolAsync(protocol);
            }

            return newProtocol;
        }


        #endregion
    }
}
