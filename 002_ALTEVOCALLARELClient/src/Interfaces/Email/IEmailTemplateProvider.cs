/*
 * Declares template access: built-in defaults per format, opening a default template, the
 * templates for an order item, syncing one template or all, and checks for a local copy and for
 * whether to ask before downloading.
 */
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Interfaces.Email
{
    public interface IEmailTemplateProvider
    {
        IEmailMessageTemplate GetDefaultTemplate(EmailTemplateFormat templateFormat);
        List<IEmailMessageTemplate> GetDefaultTemplates();
        Task OpenDefaultTemplate(EmailTemplateFormat emailTemplateFormat);
        Task<IEmailMessageTemplate> SyncTemplateAsync(IEmailMessageTemplate template, bool force);
        Task<List<IEmailMessageTemplate>> GetTemplatesAsync(IOrderItem orderItem);
        Task SyncTemplatesAsync();
        Task<bool> ExistsOnLocalStorageAsync(IEmailMessageTemplate template);
        Task<bool> ShouldRequestDownloadAsync(IEmailMessageTemplate template);
    }
}
