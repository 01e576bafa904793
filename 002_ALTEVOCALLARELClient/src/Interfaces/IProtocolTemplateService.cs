/*
 * Declares access to protocol templates. A template can be loaded as a Syncfusion WordDocument or
 * as HTML text. Normal and signature templates can be listed for an order item and output format,
 * and can be opened, synced and checked for local presence.
 */
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using Syncfusion.DocIO.DLS;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    public interface IProtocolTemplateService
    {
        /// <summary>
        /// Each loader has two overloads, one taking the template attachment and one taking its
        /// media info.
        /// </summary>
        Task<WordDocument> GetDocTemplate(IAttachment protocolTemplate);
        Task<WordDocument> GetDocTemplate(IMediaInfo templateMedia);
        Task<string> GetHtmlTemplate(IAttachment protocolTemplate);
        Task<string> GetHtmlTemplate(IMediaInfo templateMedia);
        Task<ICollection<IAttachment>> GetTemplatesAsync(IOrderItem orderItem, ProtocolOutputFormat outputFormat);
        Task<ICollection<IAttachment>> GetSignatureTemplatesAsync(IOrderItem orderItem, ProtocolOutputFormat outputFormat);
        Task OpenTemplateAsync(IAttachment template);
        Task OpenDefaultTemplate(ProtocolOutputFormat protocolOutputFormat);
        Task OpenDefaultSignatureTemplate(ProtocolOutputFormat protocolOutputFormat);
        Task SyncTemplatesAsync();
        Task SyncSignatureTemplateContentAsync();

        Task<bool> ExistsOnLocalStorageAsync(IAttachment template);
        Task<bool> ShouldRequestDownloadAsync(IAttachment template);
    }
}
