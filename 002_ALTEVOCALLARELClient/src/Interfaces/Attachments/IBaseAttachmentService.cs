/*
 * Declares the storage and sync contract shared by the attachment services. It is generic over T,
 * which is constrained to IBaseAttachment, so each service works on its own attachment kind. Can*
 * checks sit beside the matching actions. The sync calls take two flags that can override
 * connection settings, one for record data and one for content. Several members return
 * FluentResults values, which carry errors alongside success or failure.
 */
using FluentResults;
using PCLExt.FileStorage;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Models.Dialogs;
using WELDAVIK.DataModel.Enums.Confirmation;

namespace ALTEVO.CALLAREL.Client.Interfaces.Attachments
{
    public interface IBaseAttachmentService<T> where T : IBaseAttachment
    {
        bool IsSynchronizing { get; }
        IList<string> SynchronizingIds { get; }
        bool CanDelete(T attachment);
        bool CanDownload(T attachment, bool ignoreConnectionSettings = false);
        bool CanSyncContent(T attachment, bool ignoreConnectionSettings = false);
        bool CanUpload(T attachment, bool ignoreConnectionSettings = false);
        Task InsertAttachmentAsync(T attachment);
        Task DeleteAttachmentAsync(T attachment);
        Task DeleteLocalAttachmentsAsync();
        Task<bool> DownloadContentFromCloudAsync(T attachment);
        Task<bool> ExistsOnLocalStorage(T attachment);
        Task<Stream> GetAttachmentStreamAsync(T attachment, bool canCreateCopy = false);
        string GetCurrentCreatorId();
        IndmAttachmentUsageType GetDefaultAttachmentType();
        /// <summary>
        /// The TimeSpan sets how long the returned link is meant to remain valid.
        /// </summary>
        Task<string> GetDownloadLinkAsync(T attachment, TimeSpan linkLifeTime);
        Task<string> GetFullLocalStoragePathAsync(T attachment);
        Task<IFolder> GetLocalStorageFolder();
        Task OpenAttachmentAsync(T attachment);
        Task SyncAttachmentAsync(T attachment, bool ignoreConnectionSettingsAttachmentInfo = false, bool ignoreConnectionSettingsAttachmentContent = false);
        Task SyncAttachmentsAsync(ICollection<T> attachments, bool ignoreConnectionSettingsAttachmentInfo = false, bool ignoreConnectionSettingsAttachmentContent = false);
        Task SyncAttachmentsAsync(bool ignoreConnectionSettingsAttachmentInfo = false, bool ignoreConnectionSettingsAttachmentContent = false);
        Task<T> UpdateAttachmentAsync(T attachment);

        Task<T> UpdateAttachmentAsync(T attachment, IMediaInfo mediaInfo);
        Task<string> GetRelativePath(string fullPath);

        Task<bool> ShouldRequestDownloadAsync(T attachment);

        /// <summary>
        /// Result&lt;string&gt; holds a string on success or the errors on failure.
        /// </summary>
        Task<Result<string>> SaveAttachments(List<T> attachments, SaveFileParams saveParams);
        /// <summary>
        /// Returns a Result rather than a bool, so a refusal can carry error messages for the
        /// caller.
        /// </summary>
        Task<Result> CanCreateAttachment();
        Task<string> GetUniqueAttachmentName(T attachment);
    }
}
