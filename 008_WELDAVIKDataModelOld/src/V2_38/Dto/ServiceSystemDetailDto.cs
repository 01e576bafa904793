/*
 * Groups one configuration system with three related collections: its attachments, its
 * system-contact link entries and the contact entries themselves, so the system's details travel
 * together in one object.
 */
using System.Collections.Generic;
using WELDAVIK.DataModel.Old.V2_38.Configuration.Configuration.Indm;
using WELDAVIK.DataModel.Old.V2_38.Configuration.Configuration.Isdm;

namespace WELDAVIK.DataModel.Old.V2_38.Dto;

public class ServiceSystemDetailDto
{
    public IsdmConfigurationSystem ServiceSystem { get; set; }

    public ICollection<IndmConfigurationAttachment> SystemAttachments { get; set; }

    public ICollection<IsdmConfigurationSystemContact> SystemContacts { get; set; }

    public ICollection<IsdmConfigurationContact> ConfigurationSystemContacts { get; set; }
}
