/*
 * Models an attachment that belongs to a configuration system rather than a work record. It adds a
 * configuration attachment id, a system id and its own Name on top of the base attachment.
 */
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;

namespace ALTEVO.CALLAREL.Client.Models
{
    public class SystemAttachment : BaseAttachment, ISystemAttachment
    {
        private string _indmConfigurationAttachmentId;
        private string _name;
        private string _configurationSystemId;

        public string IndmConfigurationAttachmentId
        {
            get => _indmConfigurationAttachmentId;
            set => SetProperty(ref _indmConfigurationAttachmentId, value);
        }

        /// <summary>
        /// Declares a second Name with its own field. Code typed as BaseAttachment, including
        /// BaseAttachment's own Equals and GetHashCode, reads the base field and not this one.
        /// </summary>
        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        public string ConfigurationSystemId
        {
            get => _configurationSystemId;
            set => SetProperty(ref _configurationSystemId, value);
        }
    }
}
