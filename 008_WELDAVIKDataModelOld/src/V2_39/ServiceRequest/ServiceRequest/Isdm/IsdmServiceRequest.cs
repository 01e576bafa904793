/*
 * Extends the generic service request with references to a contact person, a customer, an employee
 * resource and a system, plus collections of attachments and items. Each referenced object has a
 * matching string Id property. The navigation methods place the request in a tree: attachments and
 * items are its children, keyed by IsdmServiceRequestId, and IsdmServiceRequestHeader is its
 * parent, keyed by the header's IsdmServiceRequestId. The Employee attribute is given the name of
 * the IsdmEmployee property.
 */
using System.Collections.Generic;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_39.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_39.ServiceRequest.ServiceRequest.Indm;

namespace WELDAVIK.DataModel.Old.V2_39.ServiceRequest.ServiceRequest.Isdm
{
    [Employee("IsdmEmployee")]
    [Schema("ServiceRequest")]
    [CreateUpdate]
    public class IsdmServiceRequest : IndmServiceRequest, IExportReference, INavigationRules
    {
        [DoNotInsert, DoNotRemove]
        public IsdmConfigurationContact IsdmContactPerson { get; set; }

        [DoNotInsert, DoNotRemove]
        public IsdmConfigurationContact IsdmCustomer { get; set; }

        [DoNotInsert, DoNotRemove]
        public IsdmConfigurationEmployeeResource IsdmEmployee { get; set; }

        [DoNotInsert, DoNotRemove]
        public IsdmConfigurationSystem IsdmSystem { get; set; }

        /// <summary>
        /// Initialized to an empty list, so a new request starts with zero attachments rather than
        /// null; the setter can still replace it or set it to null.
        /// </summary>
        public ICollection<IsdmServiceRequestAttachment> IsdmDocuments { get; set; } = new List<IsdmServiceRequestAttachment>();

        public ICollection<IsdmServiceRequestItem> IsdmItems { get; set; } = new List<IsdmServiceRequestItem>();

        #region Navigation Rules

        /// <summary>
        /// Plain string keys kept beside the navigation objects above; this and the other three Id
        /// properties carry CompareIgnore and ExportIgnore.
        /// </summary>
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

        public ICollection<NavigationRule> GetChildItems()
        {
            // Builds a new array on each call. nameof yields only the member name, so both rules
            // carry the string "IsdmServiceRequestId", even though the second takes it from the
            // attachment type; the two rules differ only in their target type.
            return new[]
            {
                new NavigationRule(typeof(IsdmServiceRequestAttachment), nameof(IsdmServiceRequestAttachment.IsdmServiceRequestId), true),
                new NavigationRule(typeof(IsdmServiceRequestItem), nameof(IsdmServiceRequestAttachment.IsdmServiceRequestId), true),
            };
        }

        public ICollection<NavigationRule> GetParent()
        {
            // Builds a single parent rule naming the header type and its IsdmServiceRequestId;
            // unlike the child rules, its flag is false.
            return new[]
            {
                new NavigationRule(typeof(IsdmServiceRequestHeader), nameof(IsdmServiceRequestHeader.IsdmServiceRequestId), false),
            };
        }

        #endregion Navigation Rules
    }
}
