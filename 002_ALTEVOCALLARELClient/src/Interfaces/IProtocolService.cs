/*
 * Declares the protocol operations on IAttachment objects tied to a task, such as reading,
 * generating, signing, merging, converting to PDF, deleting, syncing, opening, mailing and
 * downloading. The Can... members report whether an action is allowed. Most of them return a
 * FluentResults Result that can carry failure reasons, while CanDownload and CanAutoSignAsync
 * return bools. Sync progress is exposed through IsSynchronizing.
 */
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.Email;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Interfaces.Protocols;
using ALTEVO.CALLAREL.Client.Models;
using WELDAVIK.DataModel.Enums.Confirmation;
using FluentResults;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    public interface IProtocolService
    {
        bool IsSynchronizing { get; }

        Task<IAttachment> GetProtocolAsync(string protocolId);

        Task<ICollection<IAttachment>> GetProtocolsAsync(IMyTask myTask);
        Task<ICollection<IAttachment>> GetProtocolsForOrderAsync(IMyTask myTask);

        /// <summary>
        /// Takes the lifetime as a TimeSpan, while IProtocolSettings stores lifetimes as day counts
        /// in doubles; for example, a setting of 1.5 days corresponds to a TimeSpan of 36 hours.
        /// </summary>
        Task<string> GetDownloadLinkAsync(IAttachment protocol, TimeSpan linkLifeTime);

        /// <summary>
        /// The contacts come wrapped in a Result, so a failure can be reported apart from an empty
        /// list.
        /// </summary>
        Task<Result<List<IContact>>> GetCustomerContactsWhichCanSign(IMyTask myTask);
        Task<IAttachment> SignProtocolAsync(SignatureParams signatureParams);
        Task<IAttachment> GenerateProtocolAsync(ProtocolGenerationParams generationParams);

        Task DeleteProtocolAsync(IAttachment protocol);

        Task<bool> CanAutoSignAsync(SignatureParams signatureParams);

        /// <summary>
        /// Takes the signer role, so the check can differ between User and Customer signers.
        /// </summary>
        Task<Result> CanSignProtocol(IAttachment protocol, SingerRoleType roleType);
        Result CanSyncProtocolAsync(IAttachment protocol);
        Task<Result> CanDeleteProtocolAsync(IAttachment protocol, IMyTask myTask);
        Result CanEmailProtocolAsync(IAttachment protocol);
        Task<Result> CanMergeProtocol(IAttachment protocol);
        Task<Result> CanGenerateProtocol(IMyTask myTask);
        bool CanDownload(IAttachment protocol, bool ignoreConnectionSettings = false);
        Result CanConvertToPdf(IAttachment protocol);
        Task<Result> CanOverwriteProtocol(IMyTask myTask, IndmAttachmentType attachmentType);

        /// <summary>
        /// Two separate flags, both false by default, cover attachment info and attachment content,
        /// so a caller can bypass connection settings for one without the other.
        /// </summary>
        Task SyncProtocolsAsync(ICollection<IAttachment> protocols, bool ignoreConnectionSettingsAttachmentInfo = false, bool ignoreConnectionSettingsAttachmentContent = false);
        Task SyncProtocolAsync(IAttachment protocol, bool ignoreConnectionSettingsAttachmentInfo = false, bool ignoreConnectionSettingsAttachmentContent = false);
        Task OpenProtocolAsync(IAttachment protocol);
        Task<EmailBodyData> GetEmailDataAsync(List<IAttachment> protocols, IMyTask myTask);
        Task<IAttachment> MergeProtocolsAsync(ProtocolMergeParams mergeParams);
        Task<string> GetProtocolNameProposal(IMyTask myTask);
        Task<IAttachment> ConvertToPdf(IMyTask myTask, IAttachment protocol);
        /// <summary>
        /// deleteLocalIfRemoteNotExists defaults to true, so a caller that omits it opts into
        /// removing the local copy when the remote one is missing.
        /// </summary>
        Task<bool> DownloadFromCloudStorageAsync(IAttachment attachment, bool deleteLocalIfRemoteNotExists = true);
        Task<bool> ExistsOnLocalStorageAsync(IAttachment protocol);
        Task<bool> ShouldRequestDownloadAsync(IAttachment protocol);
        Task<Result> CanGenerateSummaryProtocol(IMyTask myTaskItem, bool isIncludeFinished, bool isIncludeUnfinished);
    }
}
