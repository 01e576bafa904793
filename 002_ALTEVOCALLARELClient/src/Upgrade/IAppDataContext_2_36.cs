/*
 * Declares, as read-only properties, the repository set of an app data context whose Isdm, Indm
 * and Gedm entity types are bound to the V2_36 data model by the versioned usings above, next to
 * imports that carry no version segment. Each property is typed either ISyncRepository or
 * ILocalRepository, which splits the members into two kinds. The interface only describes access;
 * any call order or state shared between repositories comes from whatever implements it.
 * IAppDataContext_2_37 lists the same property names and type names, so the two differ only in
 * which versioned namespaces resolve those names.
 */
using ALTEVO.CALLAREL.Client.DataAccess;
using WELDAVIK.DataModel.Old.V2_36.Activity.Activity.Isdm;
using WELDAVIK.DataModel.Old.V2_36.Configuration.Configuration.Indm;
using WELDAVIK.DataModel.Old.V2_36.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_36.Confirmation.Confirmation.Indm;
using WELDAVIK.DataModel.Old.V2_36.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_36.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Old.V2_36.Generic;
using WELDAVIK.DataModel.Old.V2_36.ServiceRequest.ServiceRequest.Isdm;
using WELDAVIK.DataModel.Old.V2_36.Time.Time.Isdm;
using WELDAVIK.DataModel.Old.V2_36.VacationRequest.VacationRequest.Isdm;
using WELDAVIK.DataModel.UserData.UserData.Indm;
using ALTEVO.CALLAREL.Client.DataModelLocal;
using WELDAVIK.DataModel.View;


namespace ALTEVO.CALLAREL.Client.Upgrade
{
    /// <summary>
    /// Every member is a getter only, so callers can reach but never replace a repository through
    /// this interface; which instance comes back, and whether it is the same one on each call, is
    /// left to the implementer.
    /// </summary>
    public interface IAppDataContext_2_36
    {

        /// <summary>
        /// The configuration block holds seventeen sync repositories: sixteen Isdm types and the
        /// Indm attachment type. Two more configuration repositories, for time pause reasons and
        /// vacation types, are declared further down.
        /// </summary>
        ISyncRepository<IsdmConfigurationContact> IsdmConfigurationContact { get; }
        ISyncRepository<IsdmConfigurationCurrency> IsdmConfigurationCurrency { get; }
        ISyncRepository<IsdmConfigurationMaterial> IsdmConfigurationMaterial { get; }
        ISyncRepository<IsdmConfigurationMaterialAllocation> IsdmConfigurationMaterialAllocation { get; }
        ISyncRepository<IsdmConfigurationQuantityUnit> IsdmConfigurationQuantityUnit { get; }
        ISyncRepository<IsdmConfigurationStatus> IsdmConfigurationStatus { get; }
        ISyncRepository<IsdmConfigurationStatusValue> IsdmConfigurationStatusValue { get; }
        ISyncRepository<IsdmConfigurationOperationType> IsdmConfigurationOperationType { get; }
        ISyncRepository<IsdmConfigurationFileCategory> IsdmConfigurationFileCategory { get; }
        ISyncRepository<IsdmConfigurationSystemContact> IsdmConfigurationSystemContact { get; }
        ISyncRepository<IsdmConfigurationSystem> IsdmConfigurationSystem { get; }
        ISyncRepository<IsdmConfigurationEmployeeResource> IsdmConfigurationEmployeeResource { get; }
        ISyncRepository<IndmConfigurationAttachment> IndmConfigurationAttachment { get; }
        ISyncRepository<IsdmConfigurationServiceCode> IsdmConfigurationServiceCode { get; }
        ISyncRepository<IsdmConfigurationActivityCategory> IsdmConfigurationActivityCategory { get; }
        ISyncRepository<IsdmConfigurationActivityTemplate> IsdmConfigurationActivityTemplate { get; }
        ISyncRepository<IsdmConfigurationCostType> IsdmConfigurationCostType { get; }

        /// <summary>
        /// Confirmation block: header, project and service order records with their items and
        /// resource allocations, plus Indm cost, material, object, signature, checklist and service
        /// code item records and the two Gedm reference types.
        /// </summary>
        ISyncRepository<IsdmConfirmationHeader> IsdmConfirmationHeader { get; }
        ISyncRepository<IndmAttachment> IndmAttachment { get; }
        ISyncRepository<GedmLocalReference> GedmLocalReference { get; }
        ISyncRepository<GedmLocalStatusReference> GedmLocalStatusReference { get; }
        ISyncRepository<IndmConfirmationCost> IndmConfirmationCost { get; }
        ISyncRepository<IndmConfirmationObject> IndmConfirmationObject { get; }
        ISyncRepository<IsdmConfirmationProjectOrder> IsdmConfirmationProjectOrder { get; }
        ISyncRepository<IsdmConfirmationProjectOrderItem> IsdmConfirmationProjectOrderItem { get; }
        ISyncRepository<IsdmConfirmationProjectResourceAllocation> IsdmConfirmationProjectResourceAllocation { get; }
        ISyncRepository<IsdmConfirmationServiceOrder> IsdmConfirmationServiceOrder { get; }
        ISyncRepository<IsdmConfirmationServiceOrderItem> IsdmConfirmationServiceOrderItem { get; }
        ISyncRepository<IsdmConfirmationServiceResourceAllocation> IsdmConfirmationServiceResourceAllocation { get; }
        ISyncRepository<IndmConfirmationMaterial> IndmConfirmationMaterial { get; }
        ISyncRepository<IndmSignature> IndmSignature { get; }
        ISyncRepository<IndmConfirmationChecklistItem> IndmConfirmationChecklistItem { get; }
        ISyncRepository<IndmConfirmationChecklistPickList> IndmConfirmationChecklistPickList { get; }
        ISyncRepository<IndmConfirmationServiceCodeItem> IndmConfirmationServiceCodeItem { get; }

        /// <summary>
        /// LocalServiceRequest, LocalServiceRequestItem and LocalServiceRequestAttachment below are
        /// separate ILocalRepository members, not these sync repositories.
        /// </summary>
        ISyncRepository<IsdmServiceRequestHeader> IsdmServiceRequestHeader { get; }
        ISyncRepository<IsdmServiceRequest> IsdmServiceRequest { get; }
        ISyncRepository<IsdmServiceRequestItem> IsdmServiceRequestItem { get; }
        ISyncRepository<IsdmServiceRequestAttachment> IsdmServiceRequestAttachment { get; }

        ISyncRepository<UserCalendar> UserCalendar { get; }

        /// <summary>
        /// The three view properties end in DataView while their types end in View, so implementers
        /// must use these property names, not the type names.
        /// </summary>
        ISyncRepository<CoworkerAttachmentView> CoworkerAttachmentDataView { get; }
        ISyncRepository<CoworkerView> CoworkerDataView { get; }
        ISyncRepository<MyTaskView> MyTaskDataView { get; }
        /// <summary>
        /// Local repositories use ILocalRepository rather than ISyncRepository; TabbedPagesSetting
        /// is the only one whose property name differs from its type, TabbedPageSetting.
        /// </summary>
        ILocalRepository<LocalAttachment> LocalAttachment { get; }
        ILocalRepository<LocalSignature> LocalSignature { get; }
        ILocalRepository<LocalSignatureImage> LocalSignatureImage { get; }
        ILocalRepository<TabbedPageSetting> TabbedPagesSetting { get; }
        ILocalRepository<MenuItemSetting> MenuItemSetting { get; }
        ILocalRepository<SyncLog> SyncLog { get; }
        ILocalRepository<LocalDocument> LocalDocument { get; }

        /// <summary>
        /// A second group of local repositories, for service requests, activity attachments and
        /// entity filters, also typed as ILocalRepository.
        /// </summary>
        ILocalRepository<LocalServiceRequest> LocalServiceRequest { get; }
        ILocalRepository<LocalServiceRequestItem> LocalServiceRequestItem { get; }
        ILocalRepository<LocalActivityAttachment> LocalActivityAttachment { get; }
        ILocalRepository<LocalServiceRequestAttachment> LocalServiceRequestAttachment { get; }
        ILocalRepository<LocalEntityFilter> LocalEntityFilter { get; }


        /// <summary>
        /// Two further configuration repositories, declared apart from the main configuration
        /// block.
        /// </summary>
        ISyncRepository<IsdmConfigurationTimePauseReason> IsdmConfigurationTimePauseReason { get; }
        ISyncRepository<IsdmConfigurationVacationType> IsdmConfigurationVacationType { get; }


        /// <summary>
        /// Time and vacation request each pair a record repository with a header repository;
        /// activity adds an attachment repository.
        /// </summary>
        ISyncRepository<IsdmTime> IsdmTime { get; }
        ISyncRepository<IsdmTimeHeader> IsdmTimeHeader { get; }


        ISyncRepository<IsdmVacationRequest> IsdmVacationRequest { get; }
        ISyncRepository<IsdmVacationRequestHeader> IsdmVacationRequestHeader { get; }

        ISyncRepository<IsdmActivity> IsdmActivity { get; }
        ISyncRepository<IsdmActivityHeader> IsdmActivityHeader { get; }
        ISyncRepository<IsdmActivityAttachment> IsdmActivityAttachment { get; }


    }
}
