/*
 * Declares a data-context contract for the V2_32 schema as get-only properties, each handing out a
 * typed repository for one entity type. Types reached through the Domain alias are pinned to the
 * WELDAVIK.DataModel.Old V2_32 namespaces, so code written against this interface works with
 * entities of that fixed shape. The user-calendar and view members name full WELDAVIK paths
 * outside the alias, and the local members use DataModelLocal types, so those don't carry a schema
 * version. The interface declares no methods, so it sets no call order of its own.
 */
using System.Xml.Serialization;

using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.DataModelLocal;
using ALTEVO.SnapshotService.Client;

using Domain = WELDAVIK.DataModel.Old;

namespace ALTEVO.CALLAREL.Client.Upgrade
{
    /// <summary>
    /// Every member is a read-only property, so how each repository is built, cached or shared is
    /// left to the implementation; a caller cannot set one through this contract.
    /// </summary>
    public interface IAppDataContext_2_32
    {
        #region Configuration

       
        /// <summary>
        /// Each configuration repository is typed from the V2_32 Configuration namespace, and the
        /// property name repeats the entity's short type name, which is how a caller finds the
        /// repository for a given type.
        /// </summary>
        ISyncRepository<Domain.V2_32.Configuration.Configuration.Isdm.IsdmConfigurationContact> IsdmConfigurationContact { get; }
        ISyncRepository<Domain.V2_32.Configuration.Configuration.Isdm.IsdmConfigurationCurrency> IsdmConfigurationCurrency { get; }
        ISyncRepository<Domain.V2_32.Configuration.Configuration.Isdm.IsdmConfigurationMaterial> IsdmConfigurationMaterial { get; }
        ISyncRepository<Domain.V2_32.Configuration.Configuration.Isdm.IsdmConfigurationMaterialAllocation>
            IsdmConfigurationMaterialAllocation
        { get; }
        ISyncRepository<Domain.V2_32.Configuration.Configuration.Isdm.IsdmConfigurationQuantityUnit>
            IsdmConfigurationQuantityUnit
        { get; }
        ISyncRepository<Domain.V2_32.Configuration.Configuration.Isdm.IsdmConfigurationStatus> IsdmConfigurationStatus { get; }
        ISyncRepository<Domain.V2_32.Configuration.Configuration.Isdm.IsdmConfigurationStatusValue> IsdmConfigurationStatusValue { get; }
        ISyncRepository<Domain.V2_32.Configuration.Configuration.Isdm.IsdmConfigurationOperationType> IsdmConfigurationOperationType { get; }
        ISyncRepository<Domain.V2_32.Configuration.Configuration.Isdm.IsdmConfigurationFileCategory> IsdmConfigurationFileCategory { get; }
        ISyncRepository<Domain.V2_32.Configuration.Configuration.Isdm.IsdmConfigurationSystemContact> IsdmConfigurationSystemContact { get; }
        ISyncRepository<Domain.V2_32.Configuration.Configuration.Isdm.IsdmConfigurationSystem> IsdmConfigurationSystem { get; }
        
        ISyncRepository<Domain.V2_32.Configuration.Configuration.Isdm.IsdmConfigurationEmployeeResource> IsdmConfigurationEmployeeResource { get; }
        
        /// <summary>
        /// Unlike its neighbours in this region, this entity type comes from the Indm sub-namespace
        /// rather than Isdm.
        /// </summary>
        ISyncRepository<Domain.V2_32.Configuration.Configuration.Indm.IndmConfigurationAttachment> IndmConfigurationAttachment { get; }
        ISyncRepository<Domain.V2_32.Configuration.Configuration.Isdm.IsdmConfigurationServiceCode> IsdmConfigurationServiceCode { get; }
        ISyncRepository<Domain.V2_32.Configuration.Configuration.Isdm.IsdmConfigurationActivityCategory> IsdmConfigurationActivityCategory { get; }
        ISyncRepository<Domain.V2_32.Configuration.Configuration.Isdm.IsdmConfigurationActivityTemplate> IsdmConfigurationActivityTemplate { get; }
        ISyncRepository<Domain.V2_32.Configuration.Configuration.Isdm.IsdmConfigurationCostType> IsdmConfigurationCostType { get; }
        #endregion

        #region Confirmation

      
        /// <summary>
        /// The header type is taken from the Isdm.Project namespace, while the service order, item
        /// and allocation types further down come from Isdm.Service.
        /// </summary>
        ISyncRepository<Domain.V2_32.Confirmation.Confirmation.Isdm.Project.IsdmConfirmationHeader> IsdmConfirmationHeader { get; }
        ISyncRepository<Domain.V2_32.Confirmation.Confirmation.Indm.IndmAttachment> IndmAttachment { get; }
        /// <summary>
        /// These two types are listed in the Confirmation region but are typed from the V2_32
        /// Generic namespace, not the Confirmation one.
        /// </summary>
        ISyncRepository<Domain.V2_32.Generic.GedmLocalReference> GedmLocalReference { get; }
        ISyncRepository<Domain.V2_32.Generic.GedmLocalStatusReference> GedmLocalStatusReference { get; }

        ISyncRepository<Domain.V2_32.Confirmation.Confirmation.Indm.IndmConfirmationCost> IndmConfirmationCost { get; }
        ISyncRepository<Domain.V2_32.Confirmation.Confirmation.Indm.IndmConfirmationObject> IndmConfirmationObject { get; }
       
        /// <summary>
        /// Project order, order item and resource allocation form one group here, mirrored by the
        /// service order group below with the same three kinds of entity.
        /// </summary>
        ISyncRepository<Domain.V2_32.Confirmation.Confirmation.Isdm.Project.IsdmConfirmationProjectOrder> IsdmConfirmationProjectOrder { get; }
        ISyncRepository<Domain.V2_32.Confirmation.Confirmation.Isdm.Project.IsdmConfirmationProjectOrderItem> IsdmConfirmationProjectOrderItem { get; }
        ISyncRepository<Domain.V2_32.Confirmation.Confirmation.Isdm.Project.IsdmConfirmationProjectResourceAllocation>
            IsdmConfirmationProjectResourceAllocation
        { get; }

        ISyncRepository<Domain.V2_32.Confirmation.Confirmation.Isdm.Service.IsdmConfirmationServiceOrder> IsdmConfirmationServiceOrder { get; }
        ISyncRepository<Domain.V2_32.Confirmation.Confirmation.Isdm.Service.IsdmConfirmationServiceOrderItem> IsdmConfirmationServiceOrderItem { get; }

        ISyncRepository<Domain.V2_32.Confirmation.Confirmation.Isdm.Service.IsdmConfirmationServiceResourceAllocation>
            IsdmConfirmationServiceResourceAllocation
        { get; }

        /// <summary>
        /// Material, signature, checklist and service-code entities in this region are typed from
        /// the Indm sub-namespace.
        /// </summary>
        ISyncRepository<Domain.V2_32.Confirmation.Confirmation.Indm.IndmConfirmationMaterial> IndmConfirmationMaterial { get; }

        ISyncRepository<Domain.V2_32.Confirmation.Confirmation.Indm.IndmSignature> IndmSignature { get; }

        ISyncRepository<Domain.V2_32.Confirmation.Confirmation.Indm.IndmConfirmationChecklistItem> IndmConfirmationChecklistItem { get; }
        ISyncRepository<Domain.V2_32.Confirmation.Confirmation.Indm.IndmConfirmationChecklistPickList>
            IndmConfirmationChecklistPickList
        { get; }
        ISyncRepository<Domain.V2_32.Confirmation.Confirmation.Indm.IndmConfirmationServiceCodeItem>
            IndmConfirmationServiceCodeItem
        { get; }
        #endregion

        #region ServiceRequest
        /// <summary>
        /// These repositories hold versioned service-request entities; the LocalServiceRequest,
        /// LocalServiceRequestItem and LocalServiceRequestAttachment repositories in Local Data use
        /// separate DataModelLocal types.
        /// </summary>
        ISyncRepository<Domain.V2_32.ServiceRequest.ServiceRequest.Isdm.IsdmServiceRequestHeader> IsdmServiceRequestHeader { get; }
        ISyncRepository<Domain.V2_32.ServiceRequest.ServiceRequest.Isdm.IsdmServiceRequest> IsdmServiceRequest { get; }
        ISyncRepository<Domain.V2_32.ServiceRequest.ServiceRequest.Isdm.IsdmServiceRequestItem> IsdmServiceRequestItem { get; }
        ISyncRepository<Domain.V2_32.ServiceRequest.ServiceRequest.Isdm.IsdmServiceRequestAttachment> IsdmServiceRequestAttachment { get; }
       
        #endregion

        #region User Data

        /// <summary>
        /// UserCalendar is named by its full WELDAVIK.DataModel.UserData path rather than through
        /// the Domain alias, so its type is identical to the one in IAppDataContext_2_33.
        /// </summary>
        ISyncRepository<WELDAVIK.DataModel.UserData.UserData.Indm.UserCalendar> UserCalendar { get; }

        #endregion



        #region View Data

        /// <summary>
        /// The property names end in DataView while the element types end in View, so a search by
        /// type name will not find the property name.
        /// </summary>
        ISyncRepository<WELDAVIK.DataModel.View.CoworkerAttachmentView> CoworkerAttachmentDataView { get; }

        ISyncRepository<WELDAVIK.DataModel.View.CoworkerView> CoworkerDataView { get; }

        #endregion

        #region Local Data

        /// <summary>
        /// Local members use ILocalRepository instead of ISyncRepository, and their element types
        /// come from DataModelLocal with no version in the path.
        /// </summary>
        ILocalRepository<LocalAttachment> LocalAttachment { get; }
        ILocalRepository<LocalSignature> LocalSignature { get; }
        ILocalRepository<LocalSignatureImage> LocalSignatureImage { get; }
        /// <summary>
        /// The property is TabbedPagesSetting while its element type is TabbedPageSetting, so
        /// searches for one spelling miss the other.
        /// </summary>
        ILocalRepository<TabbedPageSetting> TabbedPagesSetting { get; }
        ILocalRepository<SyncLog> SyncLog { get; }
        ILocalRepository<LocalDocument> LocalDocument { get; }
        ILocalRepository<LocalServiceRequest> LocalServiceRequest { get; }
        ILocalRepository<LocalServiceRequestItem> LocalServiceRequestItem { get; }
        ILocalRepository<LocalActivityAttachment> LocalActivityAttachment { get; }
        ILocalRepository<LocalServiceRequestAttachment> LocalServiceRequestAttachment { get; }
        ILocalRepository<LocalEntityFilter> LocalEntityFilter { get; }
        


        #endregion


        /// <summary>
        /// Members from here on sit outside any region; these two types share the Configuration
        /// namespace with the repositories in the Configuration region.
        /// </summary>
        ISyncRepository<Domain.V2_32.Configuration.Configuration.Isdm.IsdmConfigurationTimePauseReason>
            IsdmConfigurationTimePauseReason
        { get; }
        ISyncRepository<Domain.V2_32.Configuration.Configuration.Isdm.IsdmConfigurationVacationType>
            IsdmConfigurationVacationType
        { get; }

        /// <summary>
        /// Time, vacation request and activity each pair an entity repository with a header
        /// repository, all typed from their own V2_32 namespaces.
        /// </summary>
        ISyncRepository<Domain.V2_32.Time.Time.Isdm.IsdmTime> IsdmTime { get; }
        ISyncRepository<Domain.V2_32.Time.Time.Isdm.IsdmTimeHeader> IsdmTimeHeader { get; }
       

        ISyncRepository<Domain.V2_32.VacationRequest.VacationRequest.Isdm.IsdmVacationRequest> IsdmVacationRequest { get; }
        ISyncRepository<Domain.V2_32.VacationRequest.VacationRequest.Isdm.IsdmVacationRequestHeader>
            IsdmVacationRequestHeader
        { get; }


        /// <summary>
        /// The activity group adds an attachment repository next to the entity and header, typed
        /// from the same Activity namespace.
        /// </summary>
        ISyncRepository<Domain.V2_32.Activity.Activity.Isdm.IsdmActivity> IsdmActivity { get; }
        ISyncRepository<Domain.V2_32.Activity.Activity.Isdm.IsdmActivityHeader> IsdmActivityHeader { get; }
        ISyncRepository<Domain.V2_32.Activity.Activity.Isdm.IsdmActivityAttachment> IsdmActivityAttachment { get; }
    }
}
