/*
 * Declares the data-context contract for the V2_33 schema: get-only properties, each exposing a
 * typed repository for one entity type. The property names and their order match
 * IAppDataContext_2_32, and only the version segment of the Domain-aliased types changes from
 * V2_32 to V2_33. The user-calendar, view and local members use the same types in both interfaces,
 * so code reaching those through either contract sees the same element types. The interface
 * declares no methods and so sets no call order of its own.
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
    /// Every member is read-only, so an implementation decides how each repository is supplied;
    /// callers can only read them.
    /// </summary>
    public interface IAppDataContext_2_33
    {
        #region Configuration

       
        /// <summary>
        /// Configuration repositories are typed from the V2_33 Configuration namespace; each
        /// property shares its name with its entity type, just as in the V2_32 contract.
        /// </summary>
        ISyncRepository<Domain.V2_33.Configuration.Configuration.Isdm.IsdmConfigurationContact> IsdmConfigurationContact { get; }
        ISyncRepository<Domain.V2_33.Configuration.Configuration.Isdm.IsdmConfigurationCurrency> IsdmConfigurationCurrency { get; }
        ISyncRepository<Domain.V2_33.Configuration.Configuration.Isdm.IsdmConfigurationMaterial> IsdmConfigurationMaterial { get; }
        ISyncRepository<Domain.V2_33.Configuration.Configuration.Isdm.IsdmConfigurationMaterialAllocation>
            IsdmConfigurationMaterialAllocation
        { get; }
        ISyncRepository<Domain.V2_33.Configuration.Configuration.Isdm.IsdmConfigurationQuantityUnit>
            IsdmConfigurationQuantityUnit
        { get; }
        ISyncRepository<Domain.V2_33.Configuration.Configuration.Isdm.IsdmConfigurationStatus> IsdmConfigurationStatus { get; }
        ISyncRepository<Domain.V2_33.Configuration.Configuration.Isdm.IsdmConfigurationStatusValue> IsdmConfigurationStatusValue { get; }
        ISyncRepository<Domain.V2_33.Configuration.Configuration.Isdm.IsdmConfigurationOperationType> IsdmConfigurationOperationType { get; }
        ISyncRepository<Domain.V2_33.Configuration.Configuration.Isdm.IsdmConfigurationFileCategory> IsdmConfigurationFileCategory { get; }
        ISyncRepository<Domain.V2_33.Configuration.Configuration.Isdm.IsdmConfigurationSystemContact> IsdmConfigurationSystemContact { get; }
        ISyncRepository<Domain.V2_33.Configuration.Configuration.Isdm.IsdmConfigurationSystem> IsdmConfigurationSystem { get; }
        
        ISyncRepository<Domain.V2_33.Configuration.Configuration.Isdm.IsdmConfigurationEmployeeResource> IsdmConfigurationEmployeeResource { get; }
        
        /// <summary>
        /// Unlike the configuration entities around it, this type comes from the Indm sub-namespace
        /// rather than Isdm.
        /// </summary>
        ISyncRepository<Domain.V2_33.Configuration.Configuration.Indm.IndmConfigurationAttachment> IndmConfigurationAttachment { get; }
        ISyncRepository<Domain.V2_33.Configuration.Configuration.Isdm.IsdmConfigurationServiceCode> IsdmConfigurationServiceCode { get; }
        ISyncRepository<Domain.V2_33.Configuration.Configuration.Isdm.IsdmConfigurationActivityCategory> IsdmConfigurationActivityCategory { get; }
        ISyncRepository<Domain.V2_33.Configuration.Configuration.Isdm.IsdmConfigurationActivityTemplate> IsdmConfigurationActivityTemplate { get; }
        ISyncRepository<Domain.V2_33.Configuration.Configuration.Isdm.IsdmConfigurationCostType> IsdmConfigurationCostType { get; }
        #endregion

        #region Confirmation

      
        /// <summary>
        /// The header type comes from Isdm.Project, while the service order, item and allocation
        /// types further down come from Isdm.Service.
        /// </summary>
        ISyncRepository<Domain.V2_33.Confirmation.Confirmation.Isdm.Project.IsdmConfirmationHeader> IsdmConfirmationHeader { get; }
        ISyncRepository<Domain.V2_33.Confirmation.Confirmation.Indm.IndmAttachment> IndmAttachment { get; }
        /// <summary>
        /// These two types sit in the Confirmation region but are typed from the V2_33 Generic
        /// namespace.
        /// </summary>
        ISyncRepository<Domain.V2_33.Generic.GedmLocalReference> GedmLocalReference { get; }
        ISyncRepository<Domain.V2_33.Generic.GedmLocalStatusReference> GedmLocalStatusReference { get; }

        ISyncRepository<Domain.V2_33.Confirmation.Confirmation.Indm.IndmConfirmationCost> IndmConfirmationCost { get; }
        ISyncRepository<Domain.V2_33.Confirmation.Confirmation.Indm.IndmConfirmationObject> IndmConfirmationObject { get; }
       
        /// <summary>
        /// Project order, item and resource allocation here are mirrored by a service group below
        /// with the same three kinds of entity.
        /// </summary>
        ISyncRepository<Domain.V2_33.Confirmation.Confirmation.Isdm.Project.IsdmConfirmationProjectOrder> IsdmConfirmationProjectOrder { get; }
        ISyncRepository<Domain.V2_33.Confirmation.Confirmation.Isdm.Project.IsdmConfirmationProjectOrderItem> IsdmConfirmationProjectOrderItem { get; }
        ISyncRepository<Domain.V2_33.Confirmation.Confirmation.Isdm.Project.IsdmConfirmationProjectResourceAllocation>
            IsdmConfirmationProjectResourceAllocation
        { get; }

        ISyncRepository<Domain.V2_33.Confirmation.Confirmation.Isdm.Service.IsdmConfirmationServiceOrder> IsdmConfirmationServiceOrder { get; }
        ISyncRepository<Domain.V2_33.Confirmation.Confirmation.Isdm.Service.IsdmConfirmationServiceOrderItem> IsdmConfirmationServiceOrderItem { get; }

        ISyncRepository<Domain.V2_33.Confirmation.Confirmation.Isdm.Service.IsdmConfirmationServiceResourceAllocation>
            IsdmConfirmationServiceResourceAllocation
        { get; }

        /// <summary>
        /// Material, signature, checklist and service-code entities are typed from the Indm
        /// sub-namespace of V2_33 Confirmation.
        /// </summary>
        ISyncRepository<Domain.V2_33.Confirmation.Confirmation.Indm.IndmConfirmationMaterial> IndmConfirmationMaterial { get; }

        ISyncRepository<Domain.V2_33.Confirmation.Confirmation.Indm.IndmSignature> IndmSignature { get; }

        ISyncRepository<Domain.V2_33.Confirmation.Confirmation.Indm.IndmConfirmationChecklistItem> IndmConfirmationChecklistItem { get; }
        ISyncRepository<Domain.V2_33.Confirmation.Confirmation.Indm.IndmConfirmationChecklistPickList>
            IndmConfirmationChecklistPickList
        { get; }
        ISyncRepository<Domain.V2_33.Confirmation.Confirmation.Indm.IndmConfirmationServiceCodeItem>
            IndmConfirmationServiceCodeItem
        { get; }
        #endregion

        #region ServiceRequest
        /// <summary>
        /// These hold versioned service-request entities; the Local Data region keeps separate
        /// DataModelLocal types for local service requests, items and attachments.
        /// </summary>
        ISyncRepository<Domain.V2_33.ServiceRequest.ServiceRequest.Isdm.IsdmServiceRequestHeader> IsdmServiceRequestHeader { get; }
        ISyncRepository<Domain.V2_33.ServiceRequest.ServiceRequest.Isdm.IsdmServiceRequest> IsdmServiceRequest { get; }
        ISyncRepository<Domain.V2_33.ServiceRequest.ServiceRequest.Isdm.IsdmServiceRequestItem> IsdmServiceRequestItem { get; }
        ISyncRepository<Domain.V2_33.ServiceRequest.ServiceRequest.Isdm.IsdmServiceRequestAttachment> IsdmServiceRequestAttachment { get; }
       
        #endregion

        #region User Data

        /// <summary>
        /// The full WELDAVIK.DataModel.UserData path bypasses the Domain alias, so this type is the
        /// same as the one in IAppDataContext_2_32.
        /// </summary>
        ISyncRepository<WELDAVIK.DataModel.UserData.UserData.Indm.UserCalendar> UserCalendar { get; }

        #endregion



        #region View Data

        /// <summary>
        /// Property names end in DataView while the element types end in View; a search by type
        /// name will not find these properties.
        /// </summary>
        ISyncRepository<WELDAVIK.DataModel.View.CoworkerAttachmentView> CoworkerAttachmentDataView { get; }

        ISyncRepository<WELDAVIK.DataModel.View.CoworkerView> CoworkerDataView { get; }

        #endregion

        #region Local Data

        /// <summary>
        /// Local members use ILocalRepository and DataModelLocal types; their types match those in
        /// IAppDataContext_2_32 exactly.
        /// </summary>
        ILocalRepository<LocalAttachment> LocalAttachment { get; }
        ILocalRepository<LocalSignature> LocalSignature { get; }
        ILocalRepository<LocalSignatureImage> LocalSignatureImage { get; }
        /// <summary>
        /// The property name TabbedPagesSetting differs from its element type TabbedPageSetting by
        /// one letter, so search for both spellings.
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
        /// From here on members sit outside any region; these two share the V2_33 Configuration
        /// namespace with the Configuration region.
        /// </summary>
        ISyncRepository<Domain.V2_33.Configuration.Configuration.Isdm.IsdmConfigurationTimePauseReason>
            IsdmConfigurationTimePauseReason
        { get; }
        ISyncRepository<Domain.V2_33.Configuration.Configuration.Isdm.IsdmConfigurationVacationType>
            IsdmConfigurationVacationType
        { get; }

        /// <summary>
        /// Time, vacation request and activity each pair an entity repository with a header
        /// repository typed from their V2_33 namespaces.
        /// </summary>
        ISyncRepository<Domain.V2_33.Time.Time.Isdm.IsdmTime> IsdmTime { get; }
        ISyncRepository<Domain.V2_33.Time.Time.Isdm.IsdmTimeHeader> IsdmTimeHeader { get; }
       

        ISyncRepository<Domain.V2_33.VacationRequest.VacationRequest.Isdm.IsdmVacationRequest> IsdmVacationRequest { get; }
        ISyncRepository<Domain.V2_33.VacationRequest.VacationRequest.Isdm.IsdmVacationRequestHeader>
            IsdmVacationRequestHeader
        { get; }


        /// <summary>
        /// The activity group adds an attachment repository beside the entity and header, all from
        /// the V2_33 Activity namespace.
        /// </summary>
        ISyncRepository<Domain.V2_33.Activity.Activity.Isdm.IsdmActivity> IsdmActivity { get; }
        ISyncRepository<Domain.V2_33.Activity.Activity.Isdm.IsdmActivityHeader> IsdmActivityHeader { get; }
        ISyncRepository<Domain.V2_33.Activity.Activity.Isdm.IsdmActivityAttachment> IsdmActivityAttachment { get; }
    }
}
