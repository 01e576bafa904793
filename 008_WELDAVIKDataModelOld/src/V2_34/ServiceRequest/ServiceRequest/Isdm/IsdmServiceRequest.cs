/*
 * Represents a service request that owns document attachments and line items and links to
 * configuration records for contact, customer, employee and system. Each linked record appears
 * twice: as an object reference and as the id string just below it. The navigation methods
 * describe the object graph. Attachments and items sit below the request and the header sits above
 * it, all joined on the key IsdmServiceRequestId.
 */
using System.Collections.Generic;

using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_34.ServiceRequest.ServiceRequest.Indm;

namespace WELDAVIK.DataModel.Old.V2_34.ServiceRequest.ServiceRequest.Isdm
{
    [Schema("ServiceRequest")]
    [CreateUpdate]
    [Employee("IsdmEmployee")]
    public class IsdmServiceRequest : IndmServiceRequest, IExportReference, INavigationRules
    {
        /// <summary>
        /// Both child collections start as empty lists, so a new request can be filled without a
        /// null check.
        /// </summary>
        public ICollection<IsdmServiceRequestAttachment> IsdmDocuments { get; set; } = new List<IsdmServiceRequestAttachment>();

        [DoNotInsert, DoNotRemove]
        public Configuration.Configuration.Isdm.IsdmConfigurationContact IsdmContactPerson { get; set; }

        /// <summary>
        /// Each id string like this one carries ExportIgnore and CompareIgnore. The object
        /// reference above it carries DoNotInsert and DoNotRemove instead.
        /// </summary>
        [ExportIgnore(true), CompareIgnore]
        public string IsdmContactPersonId { get; set; }

        [DoNotInsert, DoNotRemove]
        public Configuration.Configuration.Isdm.IsdmConfigurationContact IsdmCustomer { get; set; }

        [ExportIgnore(true), CompareIgnore]
        public string IsdmCustomerId { get; set; }

        [DoNotInsert, DoNotRemove]
        public Configuration.Configuration.Isdm.IsdmConfigurationEmployeeResource IsdmEmployee { get; set; }

        [ExportIgnore(true), CompareIgnore]
        public string IsdmEmployeeId { get; set; }

        public ICollection<IsdmServiceRequestItem> IsdmItems { get; set; } = new List<IsdmServiceRequestItem>();

        [DoNotInsert, DoNotRemove]
        public Configuration.Configuration.Isdm.IsdmConfigurationSystem IsdmSystem { get; set; }

        [ExportIgnore(true), CompareIgnore]
        public string IsdmSystemId { get; set; }

        /// <summary>
        /// Builds a new array on every call holding two rules, one for attachments and one for
        /// items. Both use the key IsdmServiceRequestId and the flag true.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IsdmServiceRequestAttachment), "IsdmServiceRequestId", true),
                new NavigationRule(typeof(IsdmServiceRequestItem), "IsdmServiceRequestId", true)
            };
        }

        /// <summary>
        /// Names the header as the only parent, joined on the same key IsdmServiceRequestId but
        /// with the flag false.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IsdmServiceRequestHeader), "IsdmServiceRequestId", false)
            };
        }
    }
}
