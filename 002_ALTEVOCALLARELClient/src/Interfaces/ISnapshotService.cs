/*
 * Declares snapshot checks by validation code, creation returning a string in a Result, and upload
 * from a file path.
 */
using FluentResults;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    public interface ISnapshotService
    {
        Task<Result> CanDoSnapshot(string validationCode);
        Task<Result<string>> CreateSnapshot();
        Task<Result> UploadSnapshot(string snapshotFilePath);
    }
}
