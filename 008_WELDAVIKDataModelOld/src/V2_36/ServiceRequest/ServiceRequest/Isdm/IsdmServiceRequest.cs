/*
 * Concrete service request that links to configuration contacts, an employee and a system, and
 * holds lists of attachments and items. Next to each linked configuration object is a string id
 * property marked CompareIgnore and ExportIgnore, while the object properties carry DoNotRemove
 * and DoNotInsert. Through INavigationRules it names the attachment and item types as children and
 * the header type as parent, and every rule refers to the property name IsdmServiceRequestId.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_36.ServiceRequest.ServiceRequest.Indm;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_36.ServiceRequest.ServiceRequest.Isdm
{
    [EmployeeAttribute("IsdmEmployee")]
    [SchemaAttribute("ServiceRequest")]
    [CreateUpdateAttribute]
    public class IsdmServiceRequest : IndmServiceRequest, IExportReference, INavigationRules
    {
        [DoNotRemoveAttribute]
        [DoNotInsertAttribute]
        public Configuration.Configuration.Isdm.IsdmConfigurationContact IsdmContactPerson { get; set; }

        [DoNotRemoveAttribute]
        [DoNotInsertAttribute]
        public Configuration.Configuration.Isdm.IsdmConfigurationContact IsdmCustomer { get; set; }

        [DoNotRemoveAttribute]
        [DoNotInsertAttribute]
        public Configuration.Configuration.Isdm.IsdmConfigurationEmployeeResource IsdmEmployee { get; set; }

        [DoNotRemoveAttribute]
        [DoNotInsertAttribute]
        public Configuration.Configuration.Isdm.IsdmConfigurationSystem IsdmSystem { get; set; }

        /// <summary>
        /// Starts as an empty list, so a new request has no null collection until something assigns
        /// one. The same holds for IsdmItems below.
        /// </summary>
        public ICollection<IsdmServiceRequestAttachment> IsdmDocuments { get; set; } = new List<IsdmServiceRequestAttachment>();

        public ICollection<IsdmServiceRequestItem> IsdmItems { get; set; } = new List<IsdmServiceRequestItem>();

        [CompareIgnoreAttribute]
        [ExportIgnore(true)]
        public string IsdmContactPersonId { get; set; }

        [CompareIgnoreAttribute]
        [ExportIgnore(true)]
        public string IsdmCustomerId { get; set; }

        [CompareIgnoreAttribute]
        [ExportIgnore(true)]
        public string IsdmEmployeeId { get; set; }

        [CompareIgnoreAttribute]
        [ExportIgnore(true)]
        public string IsdmSystemId { get; set; }

        /// <summary>
        /// Builds a new array on every call. Both rules pass true as the flag, and nameof reduces
        /// each property reference to the plain string "IsdmServiceRequestId", whichever class
        /// declares it.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return new NavigationRule[]
            {
                new NavigationRule(
                typeof(IsdmServiceRequestAttachment) ,
                nameof(IsdmServiceRequestAttachment.IsdmServiceRequestId),
                true),

                new NavigationRule(
                typeof(IsdmServiceRequestItem) ,
                nameof(IsdmServiceRequestItem.IsdmServiceRequestId),
                true)
            };
        }

        /// <summary>
        /// Names only IsdmServiceRequestHeader through its IsdmServiceRequestId property and passes
        /// false as the flag, where both child rules pass true.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            return new NavigationRule[]
            {
                new NavigationRule(
                typeof(IsdmServiceRequestHeader) ,
                nameof(IsdmServiceRequestHeader.IsdmServiceRequestId),
                false)
            };
        }
    }
}
