using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using PCLExt.FileStorage;
using System.Threading.Tasks;
using WELDAVIK.DataModel.Enums.Confirmation;
using WELDAVIK.DataModel.Enums;

namespace ALTEVO.CALLAREL.Client.Interfaces.Protocols
{
    /// <summary>
    /// Builds protocol documents for tasks into folders from PCLExt.FileStorage.
    /// </summary>
    public interface IProtocolBuilder
    {
        /// <summary>
        /// Returns a bool rather than a Result, so no error detail reaches the caller.
        /// </summary>
        Task<bool> WriteSignature(IAttachment protocol, ISignature signature, System.IO.Stream signatureImageStream);

        /// <summary>
        /// The three overloads differ only in the template source: none, an attachment, or media.
        /// </summary>
        Task<IFile> GenerateProtocolAsync(IMyTask myTask, IFolder targetFolder, ProtocolOutputFormat protocolOutputFormat, string name, IndmAttachmentUsageType usageType, bool isSummaryProtocol, bool isIncludeFinished = false, bool isIncludeUnfinished = false);

        /// <summary>
        /// Uses the given attachment as the template.
        /// </summary>
        Task<IFile> GenerateProtocolAsync(IMyTask myTask, IAttachment protocolTemplate, IFolder targetFolder, ProtocolOutputFormat protocolOutputFormat, string name, IndmAttachmentUsageType usageType, bool isSummaryProtocol, bool isIncludeFinished = false, bool isIncludeUnfinished = false);
        
        /// <summary>
        /// Uses media info as the template.
        /// </summary>
        Task<IFile> GenerateProtocolAsync(IMyTask myTask, IMediaInfo templateMedia, IFolder targetFolder, ProtocolOutputFormat protocolOutputFormat, string name, IndmAttachmentUsageType usageType, bool isSummaryProtocol, bool isIncludeFinished = false, bool isIncludeUnfinished = false);

        
        /// <summary>
        /// Metoda by mela tvorit jeden protokol z nekonecneho poctu protokolu, 
        /// tj. vsem se daji nastavit parametry mergeParams posunu atd..
        /// </summary>
        Task<IFile> MergeProtocols(ProtocolMergeParams mergeParams, IFolder targetFolder);

        /// <summary>
        /// Metoda by měla použít jinou knihovnu nebo převést samotný protokol do formátu PDF
        /// </summary>
        Task<IFile> ConvertToPdf(IAttachment protocol, IFolder targetFolder);
    }
}
