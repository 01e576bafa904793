/*
 * Concrete service-request attachment adding a file category and the owning request, each as
 * object and id. The Relationship attribute on IsdmServiceRequestId names IsdmServiceRequest and
 * its IsdmDocuments collection, and GetParent reports the same key with the flag true, so both
 * sides agree on where the link is stored.
 */
using System.Collections.Generic;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_38.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_38.ServiceRequest.ServiceRequest.Indm;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_38.ServiceRequest.ServiceRequest.Isdm;

[Schema(nameof(ServiceRequest))]
[CreateUpdate]
public class IsdmServiceRequestAttachment : IndmServiceRequestAttachment, IExportReference, INavigationRules
{
    [DoNotRemove]
    [DoNotInsert]
    public IsdmConfigurationFileCategory IsdmCategory { get; set; }

    [CompareIgnore]
    [ExportIgnore(true)]
    public string IsdmCategoryId { get; set; }

    [Relationship(nameof(IsdmServiceRequest), nameof(IsdmServiceRequest.IsdmDocuments))]
    [CompareIgnore]
    [ExportIgnore(true)]
    public string IsdmServiceRequestId { get; set; }

    /// <summary>
    /// JsonIgnore keeps Newtonsoft from serializing this back-reference, which would otherwise lead
    /// from the parent's IsdmDocuments back into the parent.
    /// </summary>
    [JsonIgnore]
    [NavigationIgnore(true)]
    [CompareIgnore]
    [ExportIgnore(true)]
    public IsdmServiceRequest IsdmServiceRequest { get; set; }

    public ICollection<NavigationRule> GetChildItems()
    {
        // Returns null rather than an empty collection: attachments have no child rules.
        return null;
    }

    public ICollection<NavigationRule> GetParent()
    {
        return new[]
        {
            new NavigationRule(typeof(IsdmServiceRequest), nameof(IsdmServiceRequestId),
                typeof(IsdmServiceRequestAttachment), true)
        };
    }
}
