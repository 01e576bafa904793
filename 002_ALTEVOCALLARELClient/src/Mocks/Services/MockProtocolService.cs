/*
 * Handles protocol attachments for a task: loading them with their signatures, checking whether an
 * action is allowed, signing, generating, merging, converting to PDF and preparing email data.
 * Each operation delegates to lazily resolved services and combines their results. The attachment
 * service handles storage records and local files, the signature service handles signature records
 * and images, and the protocol builder produces the files. Generation and merging both end in
 * _CreateAttachment, which can delete earlier protocols of the same type before inserting the new
 * one. Signing writes into the file, persists the signature and refreshes the attachment, then may
 * convert to PDF once both parties have signed.
 */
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
using ALTEVO.CALLAREL.Client.Services.Protocols;
using WELDAVIK.DataModel.Enums.Confirmation;
using WELDAVIK.FileService.Client.Services;
using FluentResults;
using PCLExt.FileStorage;
using ProtocolMergeParams = ALTEVO.CALLAREL.Client.Interfaces.ProtocolMergeParams;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using IOFile = System.IO.File;
using IOPath = System.IO.Path;

namespace ALTEVO.CALLAREL.Client.Mocks.Services
{
    /// <summary>
    /// Every dependency is held as a Lazy, so a service is only constructed on the first read of
    /// its Value; a method that never touches a service never builds it.
    /// </summary>
    public class MockProtocolService : IProtocolService
    {
        /// <summary>
        /// Backs lookup, creation, insertion, deletion, local paths and local existence checks of
        /// protocols; almost every method goes through it.
        /// </summary>
        private readonly Lazy<ALTEVO.CALLAREL.Client.Interfaces.Attachments.IAttachmentService> _attachmentservice;
        private readonly Lazy<ALTEVO.CALLAREL.Client.Interfaces.IProtocolSettings> _protocolSettings;
        private readonly Lazy<ALTEVO.CALLAREL.Client.Interfaces.IMediaService> _mediaService;
        private readonly Lazy<ILocalizer> _localizer;
        private readonly Lazy<ALTEVO.CALLAREL.Client.Interfaces.ISignatureService> _signatureService;
        /// <summary>
        /// Produces the protocol files themselves: generation from templates, merging of partial
        /// protocols, writing signatures into a file and PDF conversion, all inside the attachment
        /// service's local storage folder.
        /// </summary>
        private readonly Lazy<ALTEVO.CALLAREL.Client.Interfaces.Protocols.IProtocolBuilder> _protocolBuilder;
        private readonly Lazy<ALTEVO.CALLAREL.Client.Interfaces.IContactService> _contactService;
        private readonly Lazy<ALTEVO.CALLAREL.Client.Interfaces.ICheckListService> _checkListService;
        private readonly Lazy<ALTEVO.CALLAREL.Client.Interfaces.ILocalEnvironmentService> _environmentService;
        private readonly Lazy<ALTEVO.CALLAREL.Client.Interfaces.IFileNameService> _fileNameService;

        /// <summary>
        /// Each Lazy wrapper is checked for null here, so a missing registration fails at
        /// construction; the wrapped services themselves are not created until used.
        /// </summary>
        public MockProtocolService(Lazy<ALTEVO.CALLAREL.Client.Interfaces.IProtocolSettings> protocolSettings,
                                   Lazy<ALTEVO.CALLAREL.Client.Interfaces.ILocalEnvironmentService> localEnvironmentService,
                                   Lazy<ALTEVO.CALLAREL.Client.Interfaces.Attachments.IAttachmentService> attachmentservice,
                                   Lazy<ALTEVO.CALLAREL.Client.Interfaces.Protocols.IProtocolBuilder> protocolBuilder,
                                   Lazy<ALTEVO.CALLAREL.Client.Interfaces.IMediaService> mediaService,
                                   Lazy<ALTEVO.CALLAREL.Client.Interfaces.IContactService> contactService,
                                   Lazy<ALTEVO.CALLAREL.Client.Interfaces.ICheckListService> checkListService,
                                   Lazy<ILocalizer> localizer,
                                   Lazy<ALTEVO.CALLAREL.Client.Interfaces.ISignatureService> signatureService,
                                   Lazy<ALTEVO.CALLAREL.Client.Interfaces.IFileNameService> fileNameService)
        {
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
        }

        /// <summary>
        ///     Get bool value if this service is now synchronizing itself.
        /// </summary>
        public bool IsSynchronizing => _attachmentservice.Value.IsSynchronizing;

        /// <summary>
        ///     Asynchronous method for getting attachment based on protocol name
        /// </summary>
        /// <param name="protocolId"></param>
        /// <returns>protocol type</returns>
        public virtual async Task<IAttachment> GetProtocolAsync(string protocolId)
        {
            // A missing attachment is returned as null without touching the signature service;
            // callers must handle null before reading Signatures.
            var protocol = await _attachmentservice.Value.GetAttachmentAsync(protocolId);

            if (protocol == null)
            {
                return null;
            }

            // Signatures are loaded again on every call and replace whatever list the attachment
            // already carried.
            protocol.Signatures = await _signatureService.Value.GetSignaturesAsync(protocol);

            return protocol;
        }

        /// <summary>
        ///     Asynchronous method for getting protocols for current task item
        /// </summary>
        /// <param name="myTask">Actual task item</param>
        /// <returns>List of attachments filtered by attachment type</returns>
        public virtual async Task<ICollection<IAttachment>> GetProtocolsAsync(IMyTask myTask)
        {
            // Both full and partial protocols are requested, and signatures are then loaded one
            // protocol at a time, so a task with N protocols costs N sequential awaited calls.
            var protocols = await _attachmentservice.Value.GetAttachmentsAsync(myTask, IndmAttachmentType.Protocol, IndmAttachmentType.PartialProtocol);
            foreach (var protocol in protocols)
            {
                protocol.Signatures = await _signatureService.Value.GetSignaturesAsync(protocol);
            }

            return protocols;
        }

        /// <summary>
        ///     Asynchronous method for getting protocols for Order items
        /// </summary>
        /// <param name="myTask">Actual task item</param>
        /// <returns>List of attachments filtered by attachment type</returns>
        public virtual async Task<ICollection<IAttachment>> GetProtocolsForOrderAsync(IMyTask myTask)
        {
            // Same as GetProtocolsAsync, except the lookup goes through the order-level query of
            // the attachment service.
            var protocols = await _attachmentservice.Value.GetAttachmentsForOrderAsync(myTask, IndmAttachmentType.Protocol, IndmAttachmentType.PartialProtocol);
            foreach (var protocol in protocols)
            {
                protocol.Signatures = await _signatureService.Value.GetSignaturesAsync(protocol);
            }

            return protocols;
        }

        /// <summary>
        ///     Method for getting link with share access for a file in the cloud
        /// </summary>
        /// <param name="protocol"></param>
        /// <param name="linkLifeTime"></param>
        /// <returns></returns>
        public async Task<string> GetDownloadLinkAsync(
            IAttachment protocol,
            TimeSpan linkLifeTime)
        {
            // The URL is a fixed base address with the protocol name appended; Uri escapes
            // characters on the way, so a space in the name appears as %20, and a name that cannot
            // form a valid URI throws UriFormatException.
            string downloadUrl = new Uri("http://azure.com/" + protocol.Name).AbsoluteUri;
            // The result is a descriptive sentence, not a bare link. The lifetime is printed as
            // TotalDays, so seven days prints 7 and thirty-six hours prints 1.5 in the current
            // culture's number format.
            return $"Protocol: {protocol.Name} | Download link: {downloadUrl} | Link life time = {linkLifeTime.TotalDays} days";
        }

        public async Task<string> GetProtocolNameProposal(IMyTask myTask)
        {
            // Without a task, the name is a fixed prefix followed by the local date as eight
            // digits in year, month, day order, with no separators.
            if (myTask == null)
            {
                return $"Protocol_{DateTime.Now:yyyyMMdd}";
            }

            // With a task, the display name from the file name service is passed through
            // ToCleanFileName before it is returned.
            var fileNameOptions = await _fileNameService.Value.GetProtocolNameOptionsFor(myTask);
            return fileNameOptions.DisplayFileName.ToCleanFileName();
        }

        /// <summary>
        ///     Method for testing if the protocol can be signed in the given role
        /// </summary>
        /// <param name="protocol">Testing protocol</param>
        /// <param name="roleType">Role of singer to testing</param>
        /// <returns>Value true if can sign protocol</returns>
        public async Task<Result> CanSignProtocol(
            IAttachment protocol,
            SingerRoleType roleType)
        {
            // The protocol is guarded before any of its properties are read below.
            Ensure.NotNull(protocol);

            var isMissingLocal = protocol.CloudStatus == AttachmentCloudStatus.ToDownload;
            if (!isMissingLocal)
            {
                isMissingLocal = !await ExistsOnLocalStorageAsync(protocol);
            }

            if (isMissingLocal)
            {
                // The localized text receives the protocol name as its argument so the message can
                // name the file.
                return Result.Fail(new Error(_localizer.Value.GetText("Err_ProtocolNotDownloaded", protocol.Name)));
            }
            // Each role may sign only once. Signing is allowed while protocol.Signatures has no
            // entry for that role; for example, with only a user signature present, User fails and
            // Customer succeeds. Signatures must be a non-null list here, since FirstOrDefault
            // throws on null.
            switch (roleType)
            {
                case SingerRoleType.User:
                    if (protocol.Signatures.FirstOrDefault(t => t.SignerRole == SingerRoleType.User) is null)
                    {
                        return Result.Ok();
                    }

                    return Result.Fail(new Error(_localizer.Value.GetText("Err_ProtocolUserAllreadySigned")));
                case SingerRoleType.Customer:
                    if (protocol.Signatures.FirstOrDefault(t => t.SignerRole == SingerRoleType.Customer) is null)
                    {
                        return Result.Ok();
                    }

                    return Result.Fail(new Error(_localizer.Value.GetText("Err_ProtocolCustomerAllreadySigned")));

                default:
                    // Any role other than User or Customer throws instead of returning a failed
                    // Result.
                    throw new UnexpectedEnumValueException<SingerRoleType>(roleType);
            }
              
        }

        /// <summary>
        ///     Method for testing based on app settings possibility to auto signing
        /// </summary>
        /// <param name="signatureParams"></param>
        /// <returns>auto sign possibility</returns>
        public async Task<bool> CanAutoSignAsync(SignatureParams signatureParams)
        {
            // Auto-signing is only ever considered for the User role with a non-empty signer id;
            // customers always get false.
            if (signatureParams.SignerId.IsNullOrEmpty() || signatureParams.SignerRole != SingerRoleType.User)
            {
                return false;
            }

            // The stored image is fetched before the setting is checked, so the signature service
            // is called even when AutoSignUser is off.
            var signatureImageStream =
                await _signatureService.Value.GetSignatureImageStreamAsync(signatureParams.SignerId);

            // Both conditions must hold: the setting is on and a stored signature image exists for
            // the signer.
            return _protocolSettings.Value.AutoSignUser &&
                   !signatureImageStream.IsNullOrEmpty();
        }

        /// <summary>
        ///     Method for testing the possibility to delete the protocol
        /// </summary>
        /// <param name="myTask"></param>
        /// <returns></returns>
        public async Task<Result> CanDeleteProtocolAsync(IAttachment protocol, IMyTask myTask)
        {
            // The finished-task rule is checked first, so when both rules fail the caller sees the
            // finished-task message. CanDeleteProtocolOnFinishedTask only lifts this first rule;
            // the author rule below still applies.
            if (myTask.Status == IndmConfirmationStatus.Finished && !_protocolSettings.Value.CanDeleteProtocolOnFinishedTask)
            {
                return Result.Fail(new Error(_localizer.Value.GetText("Err_ProtocolDeleteTaskFinished", protocol.Name)));
            }

            // Only the creator may delete: the protocol's CreatorId must equal the attachment
            // service's current creator id.
            if (protocol.CreatorId != _attachmentservice.Value.GetCurrentCreatorId())
            {
                return Result.Fail(new Error(_localizer.Value.GetText("Err_ProtocolDeleteDifferentAuthor")));
            }

            return Result.Ok();
        }

        /// <summary>
        ///     Method for testing if protocol can be send with email
        /// </summary>
        /// <param name="protocol"></param>
        /// <returns></returns>
        public Result CanEmailProtocolAsync(IAttachment protocol)
        {
            // Only the ToUpload status blocks emailing, because no cloud copy exists to link to;
            // every other status passes.
            if (protocol.CloudStatus == AttachmentCloudStatus.ToUpload)
            {
                return Result.Fail(new ProtocolNotUploadedError(protocol.Name));
            }

            return Result.Ok();
        }


        /// <summary>
        ///     Method for testing if protocol can be downloaded, uploaded
        /// </summary>
        /// <param name="protocol"></param>
        /// <returns></returns>
        public Result CanSyncProtocolAsync(IAttachment protocol)
        {
            // Succeeds for every protocol, without inspecting it.
            return Result.Ok();
        }

        /// <summary>
        ///     Method for testing if protocol can be merged
        /// </summary>
        /// <param name="protocol"></param>
        /// <returns></returns>
        public async Task<Result> CanMergeProtocol(IAttachment protocol)
        {
            // The local file is checked first; its failure uses a separate message key that
            // includes the protocol name.
            if (!await _attachmentservice.Value.ExistsOnLocalStorage(protocol))
            {
                return Result.Fail(new Error(_localizer.Value.GetText("Err_DemoModeFakeProtocolFile", protocol.Name)));
            }

            // Only partial protocols are merge inputs; a full protocol fails here even when it
            // exists locally.
            if (protocol.AttachmentType != IndmAttachmentType.PartialProtocol)
            {
                return Result.Fail(new Error(_localizer.Value.GetText("Err_ProtocolOnlyPartialCanMerge", protocol.Name)));
            }

            var isMissingLocal = protocol.CloudStatus == AttachmentCloudStatus.ToDownload;
            if (!isMissingLocal)
            {
                isMissingLocal = !await ExistsOnLocalStorageAsync(protocol);
            }

            if (isMissingLocal)
            {
                return Result.Fail(new Error(_localizer.Value.GetText("Err_ProtocolNotDownloaded", protocol.Name)));
            }

            return Result.Ok();
        }

        /// <summary>
        ///     Method for testing if protocol can be downloaded
        /// </summary>
        /// <param name="protocol"></param>
        /// <param name="ignoreConnectionSettings"></param>
        /// <returns></returns>
        public bool CanDownload(IAttachment protocol, bool ignoreConnectionSettings = false)
        {
            // Forwards directly; the connection-setting override is passed through unchanged.
            return _attachmentservice.Value.CanDownload(protocol, ignoreConnectionSettings);
        }

        public Result CanConvertToPdf(IAttachment protocol)
        {
            // Only documents can be converted; any other media type fails with a localized text
            // explaining the limitation.
            if (protocol.MediaType != MediaTypeEnum.Document)
            {
                return Result.Fail(new Error(_localizer.Value.GetText("Dlg_ProtocolConversionLimitation")));
            }

            return Result.Ok();
        }

        /// <summary>
        ///     Test if protocol generation can overwrite existing protocol
        /// </summary>
        /// <returns></returns>
        public virtual async Task<Result> CanOverwriteProtocol(IMyTask myTask, IndmAttachmentType attachmentType)
        {
            // This check only matters in AlwaysOverwrite mode, where _CreateAttachment deletes
            // existing protocols of the same type. Any existing one signed by either party then
            // blocks generation. Without the setting, new protocols are added next to old ones, so
            // the result is always Ok.
            if (_protocolSettings.Value.AlwaysOverwrite)
            {
                var existingProtocols = await _attachmentservice.Value.GetAttachmentsAsync(myTask, attachmentType);

                if (existingProtocols.Any(x => x.IsSignedByCustomer || x.IsSignedByUser))
                {
                    return Result.Fail(new SignedProtocolWriteError());
                }
            }

            return Result.Ok();
        }

        /// <summary>
        ///     Method for uploading a content of protocols to cloud
        /// </summary>
        /// <param name="protocol"></param>
        /// <param name="ignoreConnectionSettingsAttachmentInfo">If true, ignore connection settings and try to upload.</param>
        /// <param name="ignoreConnectionSettingsAttachmentContent">If true, ignore connection settings and try to upload.</param>
        public async Task SyncProtocolAsync(IAttachment protocol, bool ignoreConnectionSettingsAttachmentInfo = false, bool ignoreConnectionSettingsAttachmentContent = false)
        {
            // Only marks the protocol as Uploaded; no service is called, and the two connection
            // flags do not affect the outcome.
            protocol.CloudStatus = AttachmentCloudStatus.Uploaded;
        }

        /// <summary>
        /// Method for uploading a content of protocol to cloud
        /// </summary>
        /// <param name="protocols"></param>
        /// <param name="ignoreConnectionSettingsAttachmentInfo">If true, ignore connection settings and try to upload.</param>
        /// <param name="ignoreConnectionSettingsAttachmentContent">If true, ignore connection settings and try to upload.</param>
        public async Task SyncProtocolsAsync(ICollection<IAttachment> protocols, bool ignoreConnectionSettingsAttachmentInfo = false, bool ignoreConnectionSettingsAttachmentContent = false)
        {
            // Each protocol in the collection is marked Uploaded in place; a null collection
            // throws when enumerated.
            foreach (var protocol in protocols)
            {
                protocol.CloudStatus = AttachmentCloudStatus.Uploaded;
            }
        }

        /// <summary>
        ///     Method for opening a protocol in the suitable app
        /// </summary>
        /// <param name="protocol">Opening protocol</param>
        public async Task OpenProtocolAsync(IAttachment protocol)
        {
            // Opening is left entirely to the attachment service.
            await _attachmentservice.Value.OpenAttachmentAsync(protocol);
        }

        /// <summary>
        /// Method for creating email body with data of protocols and task for email sender
        /// </summary>
        /// <param name="protocols">List protocol for sending</param> 
        /// <param name="myTask">Protocol task</param>
        /// <returns></returns>
        public async Task<EmailBodyData> GetEmailDataAsync(List<IAttachment> protocols, IMyTask myTask)
        {
            // A null or empty list yields null instead of empty email data, so callers must check
            // the result.
            if (protocols.IsNullOrEmpty()) return null;

            // The subject is filled with the task reference and name, and the title with the order
            // item name; the body text takes no arguments.
            var result = new EmailBodyData
            {
                Subject = _localizer.Value.GetText("Eml_ProtocolSubject", myTask.Reference, myTask.Name),
                Title = _localizer.Value.GetText("Eml_ProtocolTitle", myTask.OrderItemName),
                Content = _localizer.Value.GetText("Eml_ProtocolContent"),
                OrderItemName = myTask.OrderItemName,
                OrderName = myTask.Reference,
                TaskName = myTask.Name,
                AttachmentLinks = new List<EmailAttachment>()
            };
            // When the task has no system, a null id is passed to the contact service and its
            // behaviour decides the outcome.
            var contactsForSystem = await _contactService.Value.GetContactsForServiceSystemAsync(myTask.System?.Id);
            var recipientsForSystem = _contactService.Value.GetPeopleEmailRecipients(contactsForSystem);
            // Preselected recipients come from system contacts only, deduplicated by email;
            // company contacts are only offered as options.
            result.Recipients = recipientsForSystem.DistinctBy(t => t.Email).ToList();
            var contactConpany = await _contactService.Value.GetContactsOfCompany(myTask.Company);
            var recipientsForCompany = _contactService.Value.GetPeopleEmailRecipients(contactConpany);

            var possibleRecipients = new List<Recipient>();
            possibleRecipients.AddRange(recipientsForSystem);
            possibleRecipients.AddRange(recipientsForCompany);
            // System recipients are added before company ones and DistinctBy keeps the first
            // occurrence, so for system [a, b] and company [b, c] the list is a, b from the system
            // entry, then c.
            result.PossibleRecipients = possibleRecipients.DistinctBy(t => t.Email).ToList();

            // Every protocol produces one EmailAttachment even when its link cannot be built; the
            // Link field then carries an explanatory text instead.
            foreach (var protocol in protocols)
            {
                string fileLink;
                try
                {
                    // The link lifetime comes from the settings, read as a number of days.
                    fileLink = await GetDownloadLinkAsync(
                        protocol,
                        TimeSpan.FromDays(_protocolSettings.Value.DownloadLinkLifeTimeDays));
                }
                catch (FileNotExistsException)
                {
                    // A protocol missing from the cloud gets a fixed localized note as its link.
                    fileLink = _localizer.Value.GetText("Eml_ProtocolNotExistsInCloud");
                }
                catch (Exception e)
                {
                    // Any other failure is turned into a localized text that embeds the exception
                    // message, so one bad protocol does not stop the others.
                    fileLink = _localizer.Value.GetText("Eml_ProtocolGetFileLinkError", e.Message);
                }

                // The local path is resolved whatever the outcome of the link, so the email sender
                // can still attach the local file.
                result.AttachmentLinks.Add(new EmailAttachment()
                {
                    Name = protocol.Name,
                    Link = fileLink,
                    LocalPath = await _attachmentservice.Value.GetFullLocalStoragePathAsync(protocol)
                });
            }

            return result;
        }

        /// <inheritdoc />
        public async Task<Result> CanGenerateProtocol(IMyTask myTaskItem)
        {
            // The task is guarded before the checklist service is consulted.
            Ensure.NotNull(myTaskItem);

            // Generation is gated only on the mandatory checklist items of the task being done.
            if (!await _checkListService.Value.IsMandatoryItemsDoneAsync(myTaskItem))
            {
                return Result.Fail(new Error(_localizer.Value.GetText("Msg_ProcessAllMandatoryCheckListItems")));
            }

            return Result.Ok();
        }

        /// <summary>
        ///     Method for deleting protocol
        /// </summary>
        /// <param name="protocol">Attachment for deleting</param>
        public async Task DeleteProtocolAsync(IAttachment protocol)
        {
            // Deletion is left entirely to the attachment service.
            await _attachmentservice.Value.DeleteAttachmentAsync(protocol);
        }

        /// <summary>
        ///     Method for downloading a content of protocol from cloud
        /// </summary>
        /// <param name="attachment"></param>
        public virtual async Task<bool> DownloadFromCloudStorageAsync(IAttachment attachment, bool deleteLocalIfRemoteNotExists = true)
        {
            // The success flag from the attachment service is returned as is.
            var downloadResult = await _attachmentservice.Value.DownloadContentFromCloudAsync(attachment);
            return downloadResult;
        }

        /// <summary>
        ///     Asynchronous method for signing created protocol
        /// </summary>
        /// <param name="signatureParams">Input parameters for protocol signing</param>
        /// <returns>Signed or converted protocol</returns>
        public async Task<IAttachment> SignProtocolAsync(SignatureParams signatureParams)
        {
            // The parameter object, its protocol and its task are all guarded before any work
            // starts.
            Ensure.NotNull(signatureParams);
            Ensure.NotNull(signatureParams.Protocol);
            Ensure.NotNull(signatureParams.MyTask);

            // Either a signer id or a signer name is required; when both are empty, the method
            // throws before anything is written or stored.
            if (signatureParams.SignerId.IsNullOrEmpty() && signatureParams.SignerName.IsNullOrEmpty())
            {
                throw new InvalidDataException("Unable to identify the signer. Id and signer full name is empty");
            }

            bool signatureWritten = false;
            var protocol = signatureParams.Protocol;
            // The signature object is created first but is only persisted after the builder
            // reports that it wrote it into the file.
            var signature = _signatureService.Value.CreateSignature(signatureParams);
            // The image stream is disposed when this block ends, after the builder has consumed
            // it; where the image comes from is decided in _GetSignatureImageStreamAsync.
            using (var signatureImageStream = await _GetSignatureImageStreamAsync(signatureParams))
            {
                if (signatureImageStream.IsNullOrEmpty())
                {
                    throw new InvalidDataException("Unable to load image with signature");
                }
                
                // When the builder reports false, nothing is persisted, but the PDF
                // auto-conversion check below still runs.
                signatureWritten = await _protocolBuilder.Value.WriteSignature(protocol, signature, signatureImageStream);
            }
            
            if (signatureWritten)
            {
                // The signature record is stored first and then added to the in-memory list, so
                // both agree before the attachment update is attempted.
                await _signatureService.Value.UpsertSignatureAsync(signature);
                protocol.Signatures.Add(signature);

                // The file content has changed, so the attachment's media info is rebuilt from the
                // file on disk and saved.
                try
                {
                    // Update modified protocol
                    var protocolFilePath = await _attachmentservice.Value.GetFullLocalStoragePathAsync(protocol);
                    var mediaInfo = _mediaService.Value.GetMediaInfo(protocolFilePath, protocol.Name);
                    await _attachmentservice.Value.UpdateAttachmentAsync(protocol, mediaInfo);
                }
                catch (Exception e)
                {
                    // When the update fails, the signature is removed from the list and deleted
                    // from the store, so neither claims a signature whose attachment was not
                    // updated, and the exception is then rethrown.
                    protocol.Signatures.Remove(signature);
                    await _signatureService.Value.DeleteSignatureAsync(signature);
                    throw e;
                }
            }

            // Conversion happens only when the setting is on and both user and customer have
            // signed; the PDF attachment from ConvertToPdf is returned instead, and it may be
            // null.
            if (_protocolSettings.Value.AutoConvertToPdfWhenSigned && protocol.IsSignedByUser && protocol.IsSignedByCustomer)
            {
                return await ConvertToPdf(signatureParams.MyTask, protocol);
            }

            // Otherwise the same protocol instance is returned, with the new signature added if it
            // was written.
            return protocol;
        }

        /// <summary>
        /// Picks the signature image source. With no supplied image, it returns the stored image
        /// for an auto-signing user and null otherwise. With a supplied image and an auto-signing
        /// user, it saves that image as the user's stored signature and streams the saved copy. In
        /// every other case it streams the supplied bytes from memory only.
        /// </summary>
        private async Task<Stream> _GetSignatureImageStreamAsync(SignatureParams signatureParams)
        {
            // Get signature image from internal storage or create some from parameters
            if (signatureParams.SignatureImage.IsNullOrEmpty())
            {
                // Without a supplied image, only a user signing under AutoSignUser can fall back
                // to the stored image; a null return makes SignProtocolAsync fail when it checks
                // the stream.
                if (_protocolSettings.Value.AutoSignUser && signatureParams.SignerRole == SingerRoleType.User)
                {
                    return await _signatureService.Value.GetSignatureImageStreamAsync(signatureParams.SignerId);
                }

                return null;
            }

            // For an auto-signing user, a newly drawn image replaces the stored one, so later
            // auto-signs reuse it.
            if (_protocolSettings.Value.AutoSignUser && signatureParams.SignerRole == SingerRoleType.User)
            {
                // Update signing persons signature
                var signatureAttachment = await _signatureService.Value
                                                                 .UpsertSignatureImageAsync(signatureParams.SignerId,
                                                                                            signatureParams.SignatureImage);
                // The stream is built from the image returned by the upsert, not from the
                // parameter bytes.
                return new MemoryStream(signatureAttachment.Image);
            }

            // Store signature on device now in memory only
            return new MemoryStream(signatureParams.SignatureImage);
        }

        /// <summary>
        ///     Asynchronous method for generating suitable protocol based on defined template for current task item
        /// </summary>
        /// <param name="generationParams">Input parameters for protocol generation</param>
        public async Task<IAttachment> GenerateProtocolAsync(ProtocolGenerationParams generationParams)
        {
            Ensure.NotNull(generationParams);
            Ensure.NotNull(generationParams.MyTask);

            // Every generated file is written into the attachment service's local storage folder,
            // the same place later path lookups resolve.
            var localFolder = await _attachmentservice.Value.GetLocalStorageFolder();
            IFile protocolFile;

            // Template takes precedence over PickedTemplate; with neither set, the builder
            // overload without a template is used.
            if (generationParams.Template != null)
            {
                protocolFile = await _protocolBuilder.Value.GenerateProtocolAsync(generationParams.MyTask, generationParams.Template,
                                                                localFolder, generationParams.OutputFormat,
                                                                generationParams.LocalStorageFileName, generationParams.UsageType, generationParams.IsSummaryProtocol);
            }
            else if (generationParams.PickedTemplate != null)
            {
                protocolFile = await _protocolBuilder.Value.GenerateProtocolAsync(generationParams.MyTask, generationParams.PickedTemplate,
                                                                localFolder, generationParams.OutputFormat,
                                                                generationParams.LocalStorageFileName, generationParams.UsageType, generationParams.IsSummaryProtocol);
            }
            else
            {
                protocolFile = await _protocolBuilder.Value.GenerateProtocolAsync(generationParams.MyTask,
                                                                localFolder, generationParams.OutputFormat,
                                                                generationParams.LocalStorageFileName, generationParams.UsageType, generationParams.IsSummaryProtocol);
            }

            // A null or non-existent output file yields null and no attachment is created.
            if (protocolFile?.Exists == true)
            {
                // The attachment name is the requested name plus the extension of the produced
                // file, so a name of Report with a generated file ending in .pdf becomes
                // Report.pdf, and the output format decides the extension.
                var attachmentName = generationParams.Name + IOPath.GetExtension(protocolFile.Path);
                return await _CreateAttachment(protocolFile,
                                               generationParams.MyTask,
                                               generationParams.Kind, generationParams.UsageType,
                                               attachmentName);
            }

            return null;
        }

        /// <summary>
        ///     Asynchronous method for merging partial protocols of a task item into one protocol
        /// </summary>
        /// <param name="mergeParams">Input parameters for protocol merging</param>
        public async Task<IAttachment> MergeProtocolsAsync(ProtocolMergeParams mergeParams)
        {
            // The parameters and their task are guarded before the protocol list is inspected.
            Ensure.NotNull(mergeParams);
            Ensure.NotNull(mergeParams.MyTask);

            // An empty protocol list throws ArgumentNullException as well, not only a null one.
            if (mergeParams.Protocols.IsNullOrEmpty())
            {
                throw new ArgumentNullException(nameof(mergeParams.Protocols));
            }

            var localFolder = await _attachmentservice.Value.GetLocalStorageFolder();
            // The merged file is named and recorded the same way as in GenerateProtocolAsync.
            var protocolFile = await _protocolBuilder.Value.MergeProtocols(mergeParams, localFolder);

            if (protocolFile?.Exists == true)
            {
                var attachmentName = mergeParams.Name + IOPath.GetExtension(protocolFile.Path);
                return await _CreateAttachment(protocolFile, mergeParams.MyTask,
                                               mergeParams.Kind,
                                               mergeParams.UsageType,
                                               attachmentName);
            }

            return null;
        }

        /// <summary>
        /// Shared by generation and merging: maps the kind to an attachment type, optionally
        /// removes earlier protocols, then creates and inserts the new record.
        /// </summary>
        private async Task<IAttachment> _CreateAttachment(IFile protocolFile, IMyTask myTask,
                                                          ProtocolKind protocolKind, IndmAttachmentUsageType indmAttachmentUsageType,
                                                          string attachmentName)
        {
            // Only ProtocolKind.Partial maps to PartialProtocol; every other kind becomes a full
            // Protocol.
            var indmAttachmentType = protocolKind == ProtocolKind.Partial ?
                IndmAttachmentType.PartialProtocol :
                IndmAttachmentType.Protocol;

            // Under AlwaysOverwrite, every existing protocol of the same type on the task is
            // deleted before the new one is created. No signed-state check happens here;
            // CanOverwriteProtocol is where signed protocols are detected.
            if (_protocolSettings.Value.AlwaysOverwrite)
            {
                var existingProtocols = await _attachmentservice.Value.GetAttachmentsAsync(
                                            myTask,
                                            indmAttachmentType);
                foreach (var existingProtocol in existingProtocols)
                {
                    await _attachmentservice.Value.DeleteAttachmentAsync(existingProtocol);
                }
            }

            // Media info is taken from the produced file but carries the chosen attachment name
            // rather than the file's own name.
            var mediaInfo = _mediaService.Value.GetMediaInfo(protocolFile.Path, attachmentName);
            var protocol = await _attachmentservice.Value
                                     .CreateAttachmentAsync(myTask, mediaInfo, indmAttachmentType);

            // When creation returns null, nothing is inserted and null is returned, even though
            // earlier protocols may already have been deleted.
            if (protocol != null)
            {
                // The usage type is set before insertion so it is stored with the record.
                protocol.UsageType = indmAttachmentUsageType;
                await _attachmentservice.Value.InsertAttachmentAsync(protocol);
            }

            return protocol;
        }

        /// <summary>
        /// Asynchronous method for converting existed signed protocol (e.g. docx) to pdf
        /// </summary>
        /// <param name="protocol">Converted protocol</param>
        public async Task<IAttachment> ConvertToPdf(IMyTask myTask, IAttachment protocol)
        {
            // The PDF is produced in the same local storage folder as the source.
            var localFolder = await _attachmentservice.Value.GetLocalStorageFolder();
            var pdfProtocolFile = await _protocolBuilder.Value.ConvertToPdf(protocol, localFolder);

            // When no PDF file exists after conversion, null is returned and the source protocol
            // is left untouched.
            if (!pdfProtocolFile.Exists)
            {
                return null;
            }

            IAttachment newProtocol = null;
            try
            {
                // Create name based on file name
                var mediaInfo = _mediaService.Value.GetMediaInfo(pdfProtocolFile.Path, protocol.Name);
                // The new record keeps the source's attachment type, so a partial protocol stays
                // partial.
                newProtocol = await _attachmentservice.Value.CreateAttachmentAsync(myTask, mediaInfo, protocol.AttachmentType);

                if (newProtocol != null)
                {
                    // Usage type and note are carried over from the source before the first
                    // insert.
                    newProtocol.UsageType = protocol.UsageType;
                    newProtocol.Note = protocol.Note;
                    // The new record is inserted before the signatures are copied, and it is
                    // updated again once they are attached.
                    await _attachmentservice.Value.InsertAttachmentAsync(newProtocol);

                    // A fresh list is used so the copies never share the source's list.
                    newProtocol.Signatures = new List<ISignature>();
                    foreach (var signature in protocol.Signatures)
                    {
                        // Each signature is copied onto the new protocol and persisted one at a
                        // time, in the source order.
                        var newSignature = _signatureService.Value.CopySignature(signature, newProtocol);
                        await _signatureService.Value.UpsertSignatureAsync(newSignature);

                        newProtocol.Signatures.Add(newSignature);
                    }

                    // This final update saves the attachment with its copied signatures.
                    await _attachmentservice.Value.UpdateAttachmentAsync(newProtocol);
                }
            }
            catch (Exception e)
            {
                // On failure, the PDF file is deleted on a best-effort basis. Errors from the
                // delete are swallowed so the original exception is the one rethrown; records
                // already inserted are not removed here.
                try { await pdfProtocolFile.DeleteAsync(); } catch { }
                throw e;
            }

            // The source is deleted only when a new record exists and DeleteSourceAfterConversion
            // is on.
            if (newProtocol != null && _protocolSettings.Value.DeleteSourceAfterConversion)
            {
                await DeleteProtocolAsync(protocol);
            }

            return newProtocol;
        }

        /// <summary>
        ///     Test if protocol exists on local storage
        /// </summary>
        /// <param name="protocol">Testing protocol</param>
        /// <returns></returns>
        public async Task<bool> ExistsOnLocalStorageAsync(IAttachment protocol)
        {
            // Existence is decided entirely by the attachment service.
            return await _attachmentservice.Value.ExistsOnLocalStorage(protocol);
        }

        /// <summary>
        ///     Method for determine if an attachment should be downloaded before the current operation
        /// </summary>
        /// <param name="protocol">file to check</param>
        public async Task<bool> ShouldRequestDownloadAsync(IAttachment protocol)
        {
            bool shouldRequestDownload = protocol.CloudStatus == AttachmentCloudStatus.ToDownload;
            if (!shouldRequestDownload)
            {
                // Check if local file exists
                shouldRequestDownload = !await ExistsOnLocalStorageAsync(protocol);
            }

            return shouldRequestDownload;
        }

        public async Task<Result> CanGenerateSummaryProtocol(IMyTask myTaskItem, bool isIncludeFinished, bool isIncludeUnfinished)
        {
            // Succeeds whatever the task and the finished or unfinished flags.
            return Result.Ok();
        }

        /// <summary>
        /// Service tasks offer every contact of the service system, while other tasks offer only
        /// the task's own contact if one is set and found. With neither, an empty list is returned
        /// as Ok.
        /// </summary>
        public async Task<Result<List<IContact>>> GetCustomerContactsWhichCanSign(IMyTask myTask)
        {
            var results = new List<IContact>();

            if (myTask.IsService)
            {
                try
                {
                    var contactsForSystem = (await _contactService.Value.GetContactsForServiceSystemAsync(myTask.System?.Id));
                    // A null or empty result adds nothing, and the method still returns Ok with an
                    // empty list.
                    if (!(contactsForSystem.IsNullOrEmpty()))
                    {
                        results.AddRange(contactsForSystem);
                    }
                }
                catch (Exception e)
                {
                    // A failed contact load is turned into a failed Result that carries the
                    // exception as its cause and is logged under the data-load analytics name.
                    return Result.Fail(new Error(_localizer.Value.GetText("Err_ContactsForSignLoadFailed"))
                        .CausedBy(e))
                        .Log(AnalyticsName.DataLoad);
                }
            }
            else if (myTask.ContactId is object)
            {
                // Only tasks that are not service tasks reach this branch, and only when a contact
                // id is present.
                var myTaskContact = await _contactService.Value.GetContactAsync(myTask.ContactId);
                if (myTaskContact is object)
                {
                    results.Add(myTaskContact);
                }
            }

            // Success is returned even when the list is empty, so callers must check the count
            // themselves.
            return Result.Ok(results);
        }
    }
}
