using WELDAVIK.Cloud.FileService.Shared.Dto;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WELDAVIK.FileService.Client
{
    /// <summary>
    /// Contract for the remote file service. Every file is addressed by a storage path and file
    /// name, and the access links it returns are time-limited.
    /// </summary>
    public interface IFileServiceClient
    {
        /// <summary>
        /// Downloads a single file from the given storage account asynchronously.
        /// </summary>
        /// <param name="stgPathFileName">Caminho e nome do arquivo. Exemplo: posicao-2022-07-01.txt</param>
        /// <returns>Task for asynchronous execution.</returns>
        Task<System.IO.Stream> DownloadFileAsync(string stgPathFileName);

        /// <summary>
        /// Sets the content of the specified file, overwriting its existing content.
        /// </summary>
        /// <param name="stgPathFileName">Caminho e nome do arquivo</param>
        /// <param name="file">File</param>
        /// <returns>Task for asynchronous execution.</returns>
        Task UploadFileAsync(string stgPathFileName, System.IO.Stream file);

        /// <summary>
        /// Deletes the specified file.
        /// </summary>
        /// <param name="stgPathFileName">Caminho e nome do arquivo</param>
        /// <returns>Nothing.</returns>
        Task DeleteFileAsync(string stgPathFileName);

        /// <summary>
        /// Sets or updates file metadata with a dictionary of values.
        /// </summary>
        /// <param name="stgPathFileName">Caminho e nome do arquivo</param>
        /// <param name="metadata">Dictionary containing metadata</param>
        /// <returns>Task for asynchronous execution.</returns>
        Task UpdateFileMetadataAsync(string stgPathFileName, IDictionary<string, string> metadata);

        /// <summary>
        /// Gets all file metadata.
        /// </summary>
        /// <param name="stgPathFileName">Caminho e nome do arquivo</param>
        /// <returns>IDictionary containing metadata</returns>
        Task<IDictionary<string, string>> GetAllFileMetadataAsync(string stgPathFileName);

        /// <summary>
        /// Gets a single metadata entry from a file.
        /// </summary>
        /// <param name="stgPathFileName">Caminho e nome do arquivo</param>
        /// <param name="metadataKey">Metadata key</param>
        /// <returns>Metadata value, given by key.</returns>
        Task<string> GetMetadataValueAsync(string stgPathFileName, string metadataKey);

        /// <summary>
        /// Gets the properties of a file.
        /// </summary>
        /// <param name="stgPathFileName">Caminho e nome do arquivo</param>
        /// <returns>The file properties.</returns>
        Task<FileProperties> GetFilePropertiesAsync(string stgPathFileName);

        /// <summary>
        /// Gets a Uri that points the given blob.
        /// </summary>
        /// <param name="stgPathFileName">Caminho e nome do arquivo</param>
        /// <param name="uriLifetime">When this Uri should expire</param>
        /// <returns>A Uri for downloading files.</returns>
        Task<string> GetDownloadFileUriAsync(string stgPathFileName, TimeSpan uriLifetime);

        /// <summary>
        /// Gets a Uri for authenticating write requests to the given container.
        /// </summary>
        /// <param name="tenantId">Id do Tenant - para validar se o acesso é válido.</param>
        /// <param name="expirationDt">When this Uri should expire</param>
        /// <returns>A Uri for authenticating upload requests.</returns>
        Task<string> GetContainerSASUri(string tenantId, DateTime expirationDt);

        /// <summary>
        /// Gets a Uri for authenticating write requests to the given container.
        /// </summary>
        /// <param name="customerId">Id do Cliente - para validar se o acesso é válido.</param>
        /// <param name="expirationDt">When this Uri should expire</param>
        /// <returns>A Uri for authenticating upload requests.</returns>
        Task<string> GetContainerSASUriByCustomer(string customerId, DateTime expirationDt);

        /// <summary>
        /// Gets a Uri for authenticating list requests to the container of the given tenant.
        /// </summary>
        /// <param name="tenantId">Id do Tenant - para validar se o acesso é válido.</param>
        /// <param name="expirationDt">When this Uri should expire</param>
        /// <returns>A Uri for authenticating list requests.</returns>
        Task<string> GetContainerListSASUri(string tenantId, DateTime expirationDt);

        /// <summary>
        /// Gets a Uri for authenticating list requests to the container of the given customer.
        /// </summary>
        /// <param name="customerId">Id do Cliente - para validar se o acesso é válido.</param>
        /// <param name="expirationDt">When this Uri should expire</param>
        /// <returns>A Uri for authenticating list requests.</returns>
        Task<string> GetContainerListSASUriByCustomer(string customerId, DateTime expirationDt);

        /// <summary>
        /// Calculates the hash of files passed. If the client receives the hashes, then it has
        /// to compare with the ones that it has calculated before, if these hashes are different or
        /// does not exists, then it will have to download the specific file.
        /// </summary>
        /// <param name="stgPathFileNames">Array of file names and the path (stgAssembly). e.g: []{ "posicacao.txt", "upload/foto.png", ...}</param>
        /// <returns>A Task with a array with the hashed files.</returns>
        Task<IList<FileHashDto>> GetFileHashesAsync(IList<string> stgPathFileNames);

        /// <summary>
        /// Valida o hash dos arquivos passado... se coincidir o hash também no FileService, então nada é feito.
        /// se for diferente, faz o download desse arquivo conforme o path que foi instruído no filename do fileHashes.
        /// </summary>
        /// <param name="fileHashes">Array de file hash informando o hash calculado localmente.</param>
        /// <returns>A Task with a array with the hashed files downloaded.</returns>
        Task<IList<FileHashDto>> ValidateFileHashesAsync(IList<FileHashInDto> fileHashes);
    }
}
