/*
 * Concrete service request that ties a request to a contact person, customer, employee and system,
 * with an id string beside each, and owns collections of attachments and items. Its navigation
 * rules describe a tree. GetChildItems names the attachment and item types, each linked back
 * through its own IsdmServiceRequestId. GetParent names IsdmServiceRequestHeader, linked through
 * the header's IsdmServiceRequestId. The Employee attribute names the IsdmEmployee property.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_37.ServiceRequest.ServiceRequest.Indm;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_37.ServiceRequest.ServiceRequest.Isdm
{
    [Employee("IsdmEmployee")]
    [Schema(GedmSchemaName.ServiceRequest)]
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

        [CompareIgnore, ExportIgnore(true)]
        public string IsdmContactPersonId { get; set; }
        [CompareIgnore, ExportIgnore(true)]
        public string IsdmCustomerId { get; set; }
        [CompareIgnore, ExportIgnore(true)]
        public string IsdmEmployeeId { get; set; }
        [CompareIgnore, ExportIgnore(true)]
        public string IsdmSystemId { get; set; }

        /// <summary>
        /// Both collections start as empty lists, so a new instance can be added to without a null
        /// check.
        /// </summary>
        public ICollection<IsdmServiceRequestAttachment> IsdmDocuments { get; set; } =
            new List<IsdmServiceRequestAttachment>();
        public ICollection<IsdmServiceRequestItem> IsdmItems { get; set; } = new List<IsdmServiceRequestItem>();
        public ICollection<NavigationRule> GetChildItems()
        {
            // A new array is built on each call. The flag is true for both child rules, while
            // GetParent passes false for the header rule.
            return new[]
            {
                new NavigationRule(typeof(IsdmServiceRequestAttachment), nameof(IsdmServiceRequestAttachment.IsdmServiceRequestId), true),
                new NavigationRule(typeof(IsdmServiceRequestItem), nameof(IsdmServiceRequestItem.IsdmServiceRequestId), true)
            };
        }

        public ICollection<NavigationRule> GetParent()
        {
            return new[]
            {
                new NavigationRule(typeof(IsdmServiceRequestHeader), nameof(IsdmServiceRequestHeader.IsdmServiceRequestId), false)
            };
        }
    }
}
