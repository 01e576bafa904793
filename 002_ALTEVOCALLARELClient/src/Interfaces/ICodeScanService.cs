/*
 * Reports asynchronously whether a QR code can be scanned now.
 */
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    public interface ICodeScanService
    {
        Task<bool> CanScanQrCodeAsync();
    }
}
