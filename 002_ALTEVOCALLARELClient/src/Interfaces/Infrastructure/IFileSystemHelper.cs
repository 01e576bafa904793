using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Interfaces.Infrastructure
{
    /// <summary>
    /// Platform file-system access. Folder selection and the permission check are asynchronous; the
    /// Downloads path is returned synchronously.
    /// </summary>
    public interface IFileSystemHelper
    {
        /// <summary>
        /// Načte cestu ke zvolenému adresáři
        /// </summary>
        Task<string> SelectFolder();

        /// <summary>
        /// Načte cestu ke složce Downloads
        /// </summary>
        string GetDownloadsPath();

        /// <summary>
        /// Ověří povolení k zápisu
        /// </summary>
        Task<bool> CheckPermission();

        Task<bool> SaveFileAttachmentToDevice(IBaseAttachment attachment, string targetName);
    }
}
