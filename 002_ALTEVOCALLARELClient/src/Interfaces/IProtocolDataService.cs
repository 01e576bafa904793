/*
 * Builds report data for a task protocol of a given attachment usage type, and signature report
 * data from a signature and its image stream.
 */
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Interfaces.Protocols;
using WELDAVIK.DataModel.Enums.Confirmation;
using System.IO;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    public interface IProtocolDataService
    {
        /// <summary>
        /// isSummaryProtocol, isIncludeFinished and isIncludeUnfinished all default to false.
        /// </summary>
        Task<MyTaskReport> GetReportData(IMyTask myTask,
            IndmAttachmentUsageType protocolUsageType, bool isSummaryProtocol = false, bool isIncludeFinished = false, bool isIncludeUnfinished = false);
        SignatureReport GetSignatureReportData(ISignature signature, Stream signatureImageStream);
    }
}
