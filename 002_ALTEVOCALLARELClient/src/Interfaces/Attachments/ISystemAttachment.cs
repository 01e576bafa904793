/*
 * Declares an attachment tied to a configuration system, adding a configuration attachment id and
 * a system id to IBaseAttachment.
 */
using ALTEVO.CALLAREL.Client.DataModelLocal;

namespace ALTEVO.CALLAREL.Client.Interfaces.Attachments
{
    public interface ISystemAttachment : IBaseAttachment
    {
        string Name { get; set; }
        string IndmConfigurationAttachmentId { get; set; }
        string ConfigurationSystemId { get; set; }
    }
}
