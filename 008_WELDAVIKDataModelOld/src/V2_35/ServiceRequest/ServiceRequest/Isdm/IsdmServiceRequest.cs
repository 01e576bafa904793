/*
 * Defines the service-request entity. It extends IndmServiceRequest with a contact person, a
 * customer, an employee resource and a system, each held both as an object and as a separate
 * string id. INavigationRules is met by building rule arrays on each call: two child rules point
 * at IsdmServiceRequestAttachment and IsdmServiceRequestItem through their IsdmServiceRequestId
 * properties, and one parent rule points at IsdmServiceRequestHeader. IsdmDocuments and IsdmItems
 * start as empty lists, so a new request can take children without a null check.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_35.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_35.ServiceRequest.ServiceRequest.Indm;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_35.ServiceRequest.ServiceRequest.Isdm
{
    /// <summary>
    /// The Employee attribute gets the IsdmEmployee property name through nameof, so renaming that
    /// property keeps the attribute argument in step.
    /// </summary>
    [Employee(nameof(IsdmEmployee))]
    [CreateUpdate]
    [Schema("ServiceRequest")]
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
        [ExportIgnore]
        public string IsdmContactPersonId { get; set; }

        [CompareIgnore]
        [ExportIgnore]
        public string IsdmCustomerId { get; set; }

        [CompareIgnore]
        [ExportIgnore]
        public string IsdmEmployeeId { get; set; }

        [CompareIgnore]
        [ExportIgnore]
        public string IsdmSystemId { get; set; }

        /// <summary>
        /// Both child rules pass true as the third argument, which the single parent rule in
        /// GetParent leaves out.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IsdmServiceRequestAttachment), nameof(IsdmServiceRequestAttachment.IsdmServiceRequestId), true),
                new NavigationRule(typeof(IsdmServiceRequestItem), nameof(IsdmServiceRequestItem.IsdmServiceRequestId), true)
            };
        }

        /// <summary>
        /// The parent rule names IsdmServiceRequestHeader.IsdmServiceRequestId, the key the header
        /// holds to point back at this request.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IsdmServiceRequestHeader), nameof(IsdmServiceRequestHeader.IsdmServiceRequestId))
            };
        }

        public ICollection<IsdmServiceRequestAttachment> IsdmDocuments { get; set; } = new List<IsdmServiceRequestAttachment>();

        public ICollection<IsdmServiceRequestItem> IsdmItems { get; set; } = new List<IsdmServiceRequestItem>();
    }
}
