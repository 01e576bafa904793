/*
 * Bundles one configuration system with its attachments, its system contacts and its configuration
 * contacts; the collections start as null unless they are assigned.
 */
using WELDAVIK.DataModel.Configuration.Configuration.Indm;
using WELDAVIK.DataModel.Configuration.Configuration.Isdm;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Dto
{
    public class ServiceSystemDetailDto
    {
        public IsdmConfigurationSystem ServiceSystem { get; set; }

        public ICollection<IndmConfigurationAttachment> SystemAttachments { get; set; }

        public ICollection<IsdmConfigurationSystemContact> SystemContacts { get; set; }

        public ICollection<IsdmConfigurationContact> ConfigurationSystemContacts { get; set; }
    }
}
