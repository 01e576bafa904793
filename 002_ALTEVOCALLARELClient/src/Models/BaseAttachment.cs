/*
 * Holds the common state of an attachment: cloud sync status, naming, category, type and usage,
 * MIME type, size, checksum, local and online locations, and timestamps. Every stored property
 * notifies through SetProperty. Computed display values such as MediaType, FileSizeString,
 * FileInfo and FileInfoExtension have no setter, so the MimeType and FileSize setters raise their
 * notices by hand. Equals and GetHashCode compare the same fifteen fields. Thumbnail,
 * IsSynchronizing, the FileCategory object, both timestamps and the selection and edit flags are
 * left out of that comparison.
 */
using ALTEVO.CALLAREL.Client.DataModelLocal;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using WELDAVIK.DataModel.Enums.Confirmation;
using System;
using System.IO;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Models
{
    public class BaseAttachment : BaseEntity, IBaseAttachment
    {
        private AttachmentCloudStatus _cloudStatus;
        private bool _isSynchronizing;
        private string _name;
        private string _note;
        private string _creatorId;
        private string _fileCategoryId;
        private IFileCategory fileCategory;
        private IndmAttachmentType _attachmentType;
        private IndmAttachmentUsageType _usageType;
        private string _mimeType;
        private long _fileSize;
        private byte[] _thumbNail;
        private string _md5;
        private string _localStoragePath;
        private string _localLibraryStoragePath;
        private string _onlineStorageUrl;
        private string _uploadFilePath;
        private DateTimeOffset? _createdAt;
        private DateTimeOffset? _lastUpdatedAt;

        public AttachmentCloudStatus CloudStatus
        {
            get => _cloudStatus;
            set => SetProperty(ref _cloudStatus, value);
        }

        public bool IsSynchronizing
        {
            get => _isSynchronizing;
            set => SetProperty(ref _isSynchronizing, value);
        }

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        public string Note
        {
            get => _note;
            set => SetProperty(ref _note, value);
        }

        public string CreatorId
        {
            get => _creatorId;
            set => SetProperty(ref _creatorId, value);
        }

        public string FileCategoryId
        {
            get => _fileCategoryId;
            set => SetProperty(ref _fileCategoryId, value);
        }
        /// <summary>
        /// Kept separately from FileCategoryId; setting one does not update the other.
        /// </summary>
        public IFileCategory FileCategory
        {
            get => fileCategory;
            set => SetProperty(ref fileCategory, value);
        }

        public IndmAttachmentType AttachmentType
        {
            get => _attachmentType;
            set => SetProperty(ref _attachmentType, value);
        }

        public IndmAttachmentUsageType UsageType
        {
            get => _usageType;
            set => SetProperty(ref _usageType, value);
        }

        public string MimeType
        {
            get => _mimeType;
            // The callback runs only when the MIME type actually changes. It is needed because the
            // three computed properties below are derived from MimeType and would otherwise never
            // tell the view to refresh.
            set => SetProperty(ref _mimeType, value, () =>
            {
                RaisePropertyChanged(nameof(MediaType));

                RaisePropertyChanged(nameof(FileInfo));

                RaisePropertyChanged(nameof(FileInfoExtension));
            });
        }

        public MediaTypeEnum MediaType => MimeTypeMap.GetMediaType(MimeType);

        public long FileSize
        {
            get
            {
                return _fileSize;
            }
            set
            {
                // FileSizeString and FileInfo both depend on the size, so each size change raises
                // notices for both.
                SetProperty(ref _fileSize, value, () =>
                    {
                        RaisePropertyChanged(nameof(FileSizeString));

                        RaisePropertyChanged(nameof(FileInfo));
                    });
            }
        }

        public string FileSizeString => FileSize.ToPrettyFileSize();

        /// <summary>
        /// A blank MIME type gives the size string alone. Otherwise the result is the mapped
        /// extension without its dot, then " • ", then the size; for a type mapped to ".pdf" it
        /// begins "pdf • ". If the map returns null, the text starts directly with " • ".
        /// </summary>
        public string FileInfo => (MimeType.IsNullOrWhiteSpace() ? "" : $"{MimeTypeMap.GetExtension(MimeType)?.TrimStart('.')} • ") + FileSizeString;
        /// <summary>
        /// Returns "?" for a blank MIME type. It can still be null when the map knows no extension
        /// for a non-blank type.
        /// </summary>
        public string FileInfoExtension => MimeType.IsNullOrWhiteSpace() ? "?" : MimeTypeMap.GetExtension(MimeType)?.TrimStart('.');

        public byte[] Thumbnail
        {
            get => _thumbNail;
            set => SetProperty(ref _thumbNail, value);
        }

        public string Md5
        {
            get => _md5;
            set => SetProperty(ref _md5, value);
        }

        public string LocalStoragePath
        {
            get => _localStoragePath;
            set => SetProperty(ref _localStoragePath, value);
        }

        /// <summary>
        /// Null for a null or empty path; otherwise only the last path segment, so
        /// "/data/files/a.jpg" gives "a.jpg".
        /// </summary>
        public string LocalStorageFileName => string.IsNullOrEmpty(LocalStoragePath) ? null : Path.GetFileName(LocalStoragePath);

        public string LocalLibraryStoragePath
        {
            get => _localLibraryStoragePath;
            set => SetProperty(ref _localLibraryStoragePath, value);
        }

        public string OnlineStorageUrl
        {
            get => _onlineStorageUrl;
            set => SetProperty(ref _onlineStorageUrl, value);
        }

        /// <summary>
        /// Only on iOS are backslashes turned into forward slashes, so "docs\a.jpg" becomes
        /// "docs/a.jpg". Other platforms get the stored URL unchanged, and null stays null.
        /// </summary>
        public string PlatformOnlineStorageUrl => Device.RuntimePlatform == Device.iOS
            ? OnlineStorageUrl?.Replace('\\', '/')
            : OnlineStorageUrl;

        public string UploadFilePath
        {
            get => _uploadFilePath;
            set => SetProperty(ref _uploadFilePath, value);
        }

        public DateTimeOffset? CreatedAt
        {
            get => _createdAt;
            set => SetProperty(ref _createdAt, value);
        }

        public DateTimeOffset? LastUpdatedAt
        {
            get => _lastUpdatedAt;
            set => SetProperty(ref _lastUpdatedAt, value);
        }

        /// <summary>
        /// Value equality over the stored fields listed here. Strings are compared with ordinal
        /// value equality, so two separate instances with identical data are equal, and so is a
        /// derived attachment that matches on these base fields.
        /// </summary>
        public bool Equals(IBaseAttachment other)
        {
            if (other == null) return false;
            if (Id != other.Id) return false;
            if (Name != other.Name) return false;
            if (CloudStatus != other.CloudStatus) return false;
            if (Note != other.Note) return false;
            if (CreatorId != other.CreatorId) return false;
            if (FileCategoryId != other.FileCategoryId) return false;
            if (AttachmentType != other.AttachmentType) return false;
            if (UsageType != other.UsageType) return false;
            if (MimeType != other.MimeType) return false;
            if (FileSize != other.FileSize) return false;
            if (Md5 != other.Md5) return false;
            if (LocalStoragePath != other.LocalStoragePath) return false;
            if (LocalLibraryStoragePath != other.LocalLibraryStoragePath) return false;
            if (OnlineStorageUrl != other.OnlineStorageUrl) return false;
            if (UploadFilePath != other.UploadFilePath) return false;

            return true;
        }

        public override bool Equals(object obj)
        {
            // Any object that is not an IBaseAttachment, and null, gives false through the typed
            // overload.
            return Equals(obj as IBaseAttachment);
        }

        public override int GetHashCode()
        {
            // Mixes exactly the fields Equals compares, so equal attachments get equal hashes. A
            // null field is skipped rather than mixed in, and overflow wraps in the default
            // unchecked context. All fields are settable, so changing one after the object is used
            // as a hash key changes its hash.
            int hash = 17;

            if (Id != null)
                hash = hash * 7 + Id.GetHashCode();

            if (Name != null)
                hash = hash * 7 + Name.GetHashCode();

            hash = hash * 7 + CloudStatus.GetHashCode();

            if (Note != null)
                hash = hash * 7 + Note.GetHashCode();

            if (CreatorId != null)
                hash = hash * 7 + CreatorId.GetHashCode();

            if (FileCategoryId != null)
                hash = hash * 7 + FileCategoryId.GetHashCode();

            hash = hash * 7 + AttachmentType.GetHashCode();

            hash = hash * 7 + UsageType.GetHashCode();

            if (MimeType != null)
                hash = hash * 7 + MimeType.GetHashCode();

            hash = hash * 7 + FileSize.GetHashCode();

            if (Md5 != null)
                hash = hash * 7 + Md5.GetHashCode();

            if (LocalStoragePath != null)
                hash = hash * 7 + LocalStoragePath.GetHashCode();

            if (LocalLibraryStoragePath != null)
                hash = hash * 7 + LocalLibraryStoragePath.GetHashCode();

            if (OnlineStorageUrl != null)
                hash = hash * 7 + OnlineStorageUrl.GetHashCode();

            if (UploadFilePath != null)
                hash = hash * 7 + UploadFilePath.GetHashCode();

            return hash;
        }

    }
}
