/*
 * Concrete service-request item adding a material and a volume unit, each as object and id, plus
 * the owning request. The Relationship attribute on IsdmServiceRequestId names IsdmServiceRequest
 * and its IsdmItems collection, and GetParent names the same key with the flag true, matching the
 * child rule the request itself declares.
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
public class IsdmServiceRequestItem : IndmServiceRequestItem, IExportReference, INavigationRules
{
    [DoNotRemove]
    [DoNotInsert]
    public IsdmConfigurationMaterial IsdmMaterial { get; set; }

    [DoNotRemove]
    [DoNotInsert]
    public IsdmConfigurationQuantityUnit IsdmVolumeUnit { get; set; }

    [CompareIgnore]
    [ExportIgnore(true)]
    public string IsdmMaterialId { get; set; }

    [CompareIgnore]
    [ExportIgnore(true)]
    public string IsdmVolumeUnitId { get; set; }

    [Relationship(nameof(IsdmServiceRequest), nameof(IsdmServiceRequest.IsdmItems))]
    [CompareIgnore]
    [ExportIgnore(true)]
    public string IsdmServiceRequestId { get; set; }

    /// <summary>
    /// JsonIgnore drops this back-reference from JSON, so serializing a request does not loop from
    /// its IsdmItems back into the request.
    /// </summary>
    [JsonIgnore]
    [NavigationIgnore(true)]
    [CompareIgnore]
    [ExportIgnore(true)]
    public IsdmServiceRequest IsdmServiceRequest { get; set; }

    public ICollection<NavigationRule> GetChildItems()
    {
        // Items are leaves: null is returned instead of a rule list, so callers get no child
        // rules.
        return null;
    }

    public ICollection<NavigationRule> GetParent()
    {
        return new[]
        {
            new NavigationRule(typeof(IsdmServiceRequest), nameof(IsdmServiceRequestId),
                typeof(IsdmServiceRequestItem), true)
        };
    }
}
