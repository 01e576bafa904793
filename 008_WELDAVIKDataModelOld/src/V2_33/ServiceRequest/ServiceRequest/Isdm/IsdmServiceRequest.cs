/*
 * Defines the four concrete service-request types and links them through NavigationRule lists. A
 * header points to one request. A request points to its attachments and items by the foreign key
 * IsdmServiceRequestId, and each child points back to the request by that same key. Each type
 * builds fresh rule objects on every call. GetChildItems and GetParent return null at the ends of
 * the chain: the header has no parent, and attachments and items have no children. The header also
 * decides whether it can be exported from its request's status.
 */
using WELDAVIK.DataModel.Old.V2_33.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_33.ServiceRequest.ServiceRequest.Isdm;
using System.Collections.Generic;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
namespace WELDAVIK.DataModel.Old.V2_33.ServiceRequest.ServiceRequest.Isdm
{
    /// <summary>
    /// This request sits in the middle of the chain. Its parent is the header and its children are
    /// attachments and items.
    /// </summary>
    [Schema("ServiceRequest")]
    [Employee("IsdmEmployee")][CreateUpdate]public class IsdmServiceRequest : WELDAVIK.DataModel.Old.V2_33.ServiceRequest.ServiceRequest.Indm.IndmServiceRequest, WELDAVIK.DataModel.Domain.Interfaces.IExportReference , WELDAVIK.DataModel.Domain.Interfaces.INavigationRules
    {
        /// <summary>
        /// These four configuration links are marked DoNotInsert and DoNotRemove. Their ids are
        /// held in the string properties below.
        /// </summary>
        [DoNotInsert][DoNotRemove]public WELDAVIK.DataModel.Old.V2_33.Configuration.Configuration.Isdm.IsdmConfigurationContact IsdmContactPerson { get; set; }
        [DoNotInsert][DoNotRemove]public WELDAVIK.DataModel.Old.V2_33.Configuration.Configuration.Isdm.IsdmConfigurationContact IsdmCustomer { get; set; }
        [DoNotInsert][DoNotRemove]public WELDAVIK.DataModel.Old.V2_33.Configuration.Configuration.Isdm.IsdmConfigurationEmployeeResource IsdmEmployee { get; set; }
        [DoNotInsert][DoNotRemove]public WELDAVIK.DataModel.Old.V2_33.Configuration.Configuration.Isdm.IsdmConfigurationSystem IsdmSystem { get; set; }
        /// <summary>
        /// These id strings are marked CompareIgnore and ExportIgnore, while the objects above
        /// carry neither attribute.
        /// </summary>
        [CompareIgnore][ExportIgnore(ignore: true)]public string IsdmContactPersonId { get; set; }
        [CompareIgnore][ExportIgnore(ignore: true)]public string IsdmCustomerId { get; set; }
        [CompareIgnore][ExportIgnore(ignore: true)]public string IsdmEmployeeId { get; set; }
        [CompareIgnore][ExportIgnore(ignore: true)]public string IsdmSystemId { get; set; }
        /// <summary>
        /// Both collections start as empty lists, so a new request never has null children unless a
        /// caller assigns null.
        /// </summary>
        public System.Collections.Generic.ICollection<WELDAVIK.DataModel.Old.V2_33.ServiceRequest.ServiceRequest.Isdm.IsdmServiceRequestAttachment> IsdmDocuments { get; set; } = new System.Collections.Generic.List<IsdmServiceRequestAttachment>();
        public System.Collections.Generic.ICollection<WELDAVIK.DataModel.Old.V2_33.ServiceRequest.ServiceRequest.Isdm.IsdmServiceRequestItem> IsdmItems { get; set; } = new System.Collections.Generic.List<IsdmServiceRequestItem>();
        /// <summary>
        /// Returns two rules, one for attachments and one for items. Both use IsdmServiceRequestId
        /// as the key on the child type, and both pass true in the last argument.
        /// </summary>
        public System.Collections.Generic.ICollection<WELDAVIK.DataModel.Domain.Interfaces.NavigationRule> GetChildItems()
        {
            return new[]
             {
               new NavigationRule(typeof(IsdmServiceRequestAttachment), "IsdmServiceRequestId", true),
               new NavigationRule(typeof(IsdmServiceRequestItem), "IsdmServiceRequestId", true)
             };
        }
        /// <summary>
        /// Returns one rule that names the header type and the same key, with false where
        /// GetChildItems passes true.
        /// </summary>
        public System.Collections.Generic.ICollection<WELDAVIK.DataModel.Domain.Interfaces.NavigationRule> GetParent()
        {
            return new[]
             {
               new NavigationRule(typeof(IsdmServiceRequestHeader), "IsdmServiceRequestId", false)
             };
        }
    }
    
    /// <summary>
    /// An attachment under a request. It holds a file category link and the back-reference to its
    /// request.
    /// </summary>
    [Schema("ServiceRequest")]
    [CreateUpdate]public class IsdmServiceRequestAttachment : WELDAVIK.DataModel.Old.V2_33.ServiceRequest.ServiceRequest.Indm.IndmServiceRequestAttachment, WELDAVIK.DataModel.Domain.Interfaces.IExportReference , WELDAVIK.DataModel.Domain.Interfaces.INavigationRules
    {
        [DoNotInsert][DoNotRemove]public WELDAVIK.DataModel.Old.V2_33.Configuration.Configuration.Isdm.IsdmConfigurationFileCategory IsdmCategory { get; set; }
        [CompareIgnore][ExportIgnore(ignore: true)]public string IsdmCategoryId { get; set; }
        /// <summary>
        /// The Relationship attribute ties this key to the request's IsdmDocuments collection.
        /// Items use IsdmItems instead.
        /// </summary>
        [WELDAVIK.DataModel.Domain.Attributes.Relationship("IsdmServiceRequest","IsdmDocuments")][CompareIgnore][ExportIgnore(ignore: true)]public string IsdmServiceRequestId { get; set; }
        /// <summary>
        /// Newtonsoft skips this back-reference, so serializing a request with its documents does
        /// not loop from request to document and back to request.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore][NavigationIgnore(ignore: true)][CompareIgnore][ExportIgnore(ignore: true)]public WELDAVIK.DataModel.Old.V2_33.ServiceRequest.ServiceRequest.Isdm.IsdmServiceRequest IsdmServiceRequest { get; set; }
        /// <summary>
        /// Returns null, not an empty collection, so callers must test for null before iterating.
        /// </summary>
        public System.Collections.Generic.ICollection<WELDAVIK.DataModel.Domain.Interfaces.NavigationRule> GetChildItems()
        {
            return null;
        }
        /// <summary>
        /// Uses the four-argument form: parent type, key, this child type, and true.
        /// IsdmServiceRequestItem passes that same last position by name as isCollection: true.
        /// </summary>
        public System.Collections.Generic.ICollection<WELDAVIK.DataModel.Domain.Interfaces.NavigationRule> GetParent()
        {
            return new[]
             {
               new NavigationRule(typeof(IsdmServiceRequest), "IsdmServiceRequestId",typeof(IsdmServiceRequestAttachment), true)
             };
        }
    }
    
    /// <summary>
    /// The header is the top of the chain. It declares IExportReferenceHeader and is the only type
    /// here that has CanExport.
    /// </summary>
    [Schema("ServiceRequest")]
    [CreateUpdate][Header]public class IsdmServiceRequestHeader : WELDAVIK.DataModel.Old.V2_33.ServiceRequest.ServiceRequest.Indm.IndmServiceRequestHeader, WELDAVIK.DataModel.Domain.Interfaces.IExportReferenceHeader, WELDAVIK.DataModel.Domain.Interfaces.IExportReference , WELDAVIK.DataModel.Domain.Interfaces.INavigationRules
    {
       /// <summary>
       /// Unlike the children's back-references, this link has no JsonIgnore, so the request is
       /// serialized under its header.
       /// </summary>
       public WELDAVIK.DataModel.Old.V2_33.ServiceRequest.ServiceRequest.Isdm.IsdmServiceRequest IsdmServiceRequest { get; set; }
        [CompareIgnore][ExportIgnore(ignore: true)]public string IsdmServiceRequestId { get; set; }
        /// <summary>
        /// Returns a List, not an array. The single rule passes isCollection: false because a
        /// header holds one request.
        /// </summary>
        public System.Collections.Generic.ICollection<WELDAVIK.DataModel.Domain.Interfaces.NavigationRule> GetChildItems()
        {
            return new List<NavigationRule>
             {
               new NavigationRule(typeof(IsdmServiceRequest), "IsdmServiceRequestId",typeof(IsdmServiceRequestHeader), isCollection: false)
             };
        }
        /// <summary>
        /// Returns null because nothing sits above the header.
        /// </summary>
        public System.Collections.Generic.ICollection<WELDAVIK.DataModel.Domain.Interfaces.NavigationRule> GetParent()
        {
            return null;
        }
        /// <summary>
        /// If no request is attached, the result is true. If a request is attached, the result is
        /// true only when its IndmStatus is not the enum's zero value.
        /// </summary>
        public bool CanExport()
        {
            if(IsdmServiceRequest == null){
                 return true;
            }
            else{
              // For example, a freshly built request whose status was never set still holds the
              // zero value, so CanExport returns false. Once the status holds any other member, it
              // returns true.
              return IsdmServiceRequest.IndmStatus != default(WELDAVIK.DataModel.Old.V2_33.Enums.ServiceRequest.IndmServiceRequestStatus);
            }
        }
    }
    
    /// <summary>
    /// An item under a request. It holds material and volume-unit links and the back-reference to
    /// its request.
    /// </summary>
    [Schema("ServiceRequest")]
    [CreateUpdate]public class IsdmServiceRequestItem : WELDAVIK.DataModel.Old.V2_33.ServiceRequest.ServiceRequest.Indm.IndmServiceRequestItem, WELDAVIK.DataModel.Domain.Interfaces.IExportReference , WELDAVIK.DataModel.Domain.Interfaces.INavigationRules
    {
        /// <summary>
        /// The material and unit objects are marked DoNotInsert and DoNotRemove. Their id strings
        /// below are kept out of compare and export.
        /// </summary>
        [DoNotInsert][DoNotRemove]public WELDAVIK.DataModel.Old.V2_33.Configuration.Configuration.Isdm.IsdmConfigurationMaterial IsdmMaterial { get; set; }
        [DoNotInsert][DoNotRemove]public WELDAVIK.DataModel.Old.V2_33.Configuration.Configuration.Isdm.IsdmConfigurationQuantityUnit IsdmVolumeUnit { get; set; }
        [CompareIgnore][ExportIgnore(ignore: true)]public string IsdmMaterialId { get; set; }
        [CompareIgnore][ExportIgnore(ignore: true)]public string IsdmVolumeUnitId { get; set; }
        /// <summary>
        /// The Relationship attribute ties this key to the request's IsdmItems collection.
        /// </summary>
        [WELDAVIK.DataModel.Domain.Attributes.Relationship("IsdmServiceRequest","IsdmItems")][CompareIgnore][ExportIgnore(ignore: true)]public string IsdmServiceRequestId { get; set; }
        /// <summary>
        /// Newtonsoft skips this back-reference, which keeps the request-to-item cycle out of JSON.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore][NavigationIgnore(ignore: true)][CompareIgnore][ExportIgnore(ignore: true)]public WELDAVIK.DataModel.Old.V2_33.ServiceRequest.ServiceRequest.Isdm.IsdmServiceRequest IsdmServiceRequest { get; set; }
        /// <summary>
        /// Returns null, so callers must handle a missing child list.
        /// </summary>
        public System.Collections.Generic.ICollection<WELDAVIK.DataModel.Domain.Interfaces.NavigationRule> GetChildItems()
        {
            return null;
        }
        /// <summary>
        /// The parent rule points to the request by IsdmServiceRequestId, names this item type, and
        /// passes isCollection: true.
        /// </summary>
        public System.Collections.Generic.ICollection<WELDAVIK.DataModel.Domain.Interfaces.NavigationRule> GetParent()
        {
            return new[]
             {
               new NavigationRule(typeof(IsdmServiceRequest), "IsdmServiceRequestId", typeof(IsdmServiceRequestItem), isCollection: true)
             };
        }
    }
}
