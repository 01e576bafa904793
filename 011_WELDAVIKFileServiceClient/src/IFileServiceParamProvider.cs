namespace WELDAVIK.FileService.Client
{
    /// <summary>
    /// Supplies the parameters used to reach the service. RequestHelper.GetHeaders turns their
    /// ScopeId and ClientId into the request headers.
    /// </summary>
    public interface IFileServiceParamProvider
    {
        /// <summary>
        /// Retorna os parâmetros necessários para acessar os arquivos e serviços remotos do Cloud FileService.
        /// </summary>
        /// <returns>Retorna os parâmetros necessários para acessar os arquivos e serviços remotos do Cloud FileService.</returns>
        FileServiceParameters GetParameters();
    }
}
