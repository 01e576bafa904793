/*
 * Email settings extending IBaseSettings: template format, skipping template selection, attaching
 * protocols to emails and showing default templates.
 */
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Interfaces.Email;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    public interface IEmailSettings : IBaseSettings
    {
        EmailTemplateFormat EmailTemplateFormat { get; set; }
        bool SkipEmailTemplateSelection { get; set; }
        bool AttachProtocolsToEmail { get; set; }
        bool ShowDefaultEmailTemplates { get; set; }
    }
}
