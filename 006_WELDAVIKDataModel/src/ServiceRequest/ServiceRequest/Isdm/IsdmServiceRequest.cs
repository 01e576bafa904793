/*
 * Describes a service request that extends the base request with references to a contact person, a
 * customer, an employee resource and a system, plus collections of attachments and items. Each
 * reference is held twice: once as an object and once as a string id, and the id is marked to be
 * left out of comparison and export. The two navigation methods report that attachments and items
 * point back to this request through a property named IsdmServiceRequestId. They also report that
 * the request is reached from a header through the header's property of the same name.
 */
using WELDAVIK.DataModel.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.ServiceRequest.ServiceRequest.Indm;
using System.Collections.Generic;
using WELDAVIK.DataModel.Domain.Interfaces;

namespace WELDAVIK.DataModel.ServiceRequest.ServiceRequest.Isdm
{
    [Employee("IsdmEmployee")]
    [Schema("ServiceRequest")]
    [CreateUpdate]
    public class IsdmServiceRequest : IndmServiceRequest, IExportReference, INavigationRules
    {
        [DoNotRemove, DoNotInsert]
        public IsdmConfigurationContact IsdmContactPerson { get; set; }
        [DoNotRemove, DoNotInsert]
        public IsdmConfigurationContact IsdmCustomer { get; set; }
        [DoNotRemove, DoNotInsert]
        public IsdmConfigurationEmployeeResource IsdmEmployee { get; set; }
        [DoNotRemove, DoNotInsert]
        public IsdmConfigurationSystem IsdmSystem { get; set; }

        /// <summary>
        /// Both collections start as empty lists, so a newly built request can be enumerated or
        /// added to without a null check.
        /// </summary>
        public ICollection<IsdmServiceRequestAttachment> IsdmDocuments { get; set; } = new List<IsdmServiceRequestAttachment>();
        public ICollection<IsdmServiceRequestItem> IsdmItems { get; set; } = new List<IsdmServiceRequestItem>();

        [CompareIgnore, ExportIgnore]
        public string IsdmContactPersonId { get; set; }

        [CompareIgnore, ExportIgnore]
        public string IsdmCustomerId { get; set; }

        [CompareIgnore, ExportIgnore]
        public string IsdmEmployeeId { get; set; }

        [CompareIgnore, ExportIgnore]
        public string IsdmSystemId { get; set; }

        public System.Collections.Generic.ICollection<NavigationRule> GetChildItems()
        {
            // nameof yields only the member name, so both child rules carry the key string
            // "IsdmServiceRequestId"; each call builds a new array.
            return new[] {
                new NavigationRule(typeof(IsdmServiceRequestAttachment), nameof(IsdmServiceRequestAttachment.IsdmServiceRequestId), true),
                new NavigationRule(typeof(IsdmServiceRequestItem), nameof(IsdmServiceRequestAttachment.IsdmServiceRequestId), true)
            };
        }

        public System.Collections.Generic.ICollection<NavigationRule> GetParent()
        {
            return new[]
            {
                new NavigationRule(typeof(IsdmServiceRequestHeader), nameof(IsdmServiceRequestHeader.IsdmServiceRequestId), false)
            };
        }
    }
}
