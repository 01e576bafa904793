/*
 * Concrete service request linking a contact person, customer, employee and system, each both as
 * an object and as a separate id string, and owning lists of attachments and items. Through
 * INavigationRules it names attachments and items as children, found by their own
 * IsdmServiceRequestId, and IsdmServiceRequestHeader as parent, found by the header's
 * IsdmServiceRequestId. The Employee attribute names the IsdmEmployee property.
 */
using System.Collections.Generic;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_38.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_38.ServiceRequest.ServiceRequest.Indm;

namespace WELDAVIK.DataModel.Old.V2_38.ServiceRequest.ServiceRequest.Isdm;

[Employee(nameof(IsdmEmployee))]
[Schema(nameof(ServiceRequest))]
[CreateUpdate]
public class IsdmServiceRequest : IndmServiceRequest, IExportReference, INavigationRules
{
    [DoNotRemove]
    [DoNotInsert]
    public IsdmConfigurationContact IsdmContactPerson { get; set; }

    [DoNotRemove]
    [DoNotInsert]
    public IsdmConfigurationContact IsdmCustomer { get; set; }

    [DoNotRemove]
    [DoNotInsert]
    public IsdmConfigurationEmployeeResource IsdmEmployee { get; set; }

    [DoNotRemove]
    [DoNotInsert]
    public IsdmConfigurationSystem IsdmSystem { get; set; }

    [CompareIgnore]
    [ExportIgnore(true)]
    public string IsdmContactPersonId { get; set; }

    [CompareIgnore]
    [ExportIgnore(true)]
    public string IsdmCustomerId { get; set; }

    [CompareIgnore]
    [ExportIgnore(true)]
    public string IsdmEmployeeId { get; set; }

    [CompareIgnore]
    [ExportIgnore(true)]
    public string IsdmSystemId { get; set; }

    /// <summary>
    /// Both child lists start as empty List instances, so adding to a new request needs no null
    /// check; a setter can still replace them with null.
    /// </summary>
    public ICollection<IsdmServiceRequestAttachment> IsdmDocuments { get; set; } =
        new List<IsdmServiceRequestAttachment>();

    public ICollection<IsdmServiceRequestItem> IsdmItems { get; set; } = new List<IsdmServiceRequestItem>();

    /// <summary>
    /// Builds a new two-element array on each call; both child rules pass the flag true.
    /// </summary>
    public ICollection<NavigationRule> GetChildItems()
    {
        return new NavigationRule[]
        {
            new(typeof(IsdmServiceRequestAttachment), nameof(IsdmServiceRequestAttachment.IsdmServiceRequestId), true),
            new(typeof(IsdmServiceRequestItem), nameof(IsdmServiceRequestItem.IsdmServiceRequestId), true)
        };
    }

    /// <summary>
    /// nameof resolves to the header's IsdmServiceRequestId, so the link key lives on the header,
    /// not on this request; this rule passes false.
    /// </summary>
    public ICollection<NavigationRule> GetParent()
    {
        return new[]
        {
            new NavigationRule(typeof(IsdmServiceRequestHeader), nameof(IsdmServiceRequestHeader.IsdmServiceRequestId),
                false)
        };
    }
}
