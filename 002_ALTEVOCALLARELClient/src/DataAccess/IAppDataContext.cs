/*
 * Declares the contract a data context implements to hand out one repository per entity table, so
 * callers reach each table through a get-only property instead of building repositories
 * themselves. Entity types from the WELDAVIK data model namespaces are exposed as
 * ISyncRepository<T>, while device-side types are exposed as ILocalRepository<T>; here the two
 * kinds differ only in that interface. The interface holds no state and needs no call order, so
 * lifetime, storage and synchronization are left to the implementing class.
 */
namespace ALTEVO.CALLAREL.Client.DataAccess
{
    using ALTEVO.CALLAREL.Client.DataModelLocal;
    using WELDAVIK.DataModel.Activity;
    using WELDAVIK.DataModel.Configuration.Configuration.Indm;
    using WELDAVIK.DataModel.Configuration.Configuration.Isdm;
    using WELDAVIK.DataModel.Confirmation.Confirmation.Indm;
    using WELDAVIK.DataModel.Confirmation.Confirmation.Isdm.Project;
    using WELDAVIK.DataModel.Confirmation.Confirmation.Isdm.Service;
    using WELDAVIK.DataModel.Generic;
    using WELDAVIK.DataModel.ServiceRequest.ServiceRequest.Isdm;
    using WELDAVIK.DataModel.Time;
    using WELDAVIK.DataModel.UserData.UserData.Indm;
    using WELDAVIK.DataModel.VacationRequest.VacationRequest.Isdm;
    using WELDAVIK.DataModel.View;
    
    /// <summary>
    /// In memory database (Application) context.
    /// </summary>
    public interface IAppDataContext
    {
        #region ISDM Repositories

        /// <summary>
        /// Each configuration repository exposes one Isdm configuration type, and its property name
        /// matches its generic type, so adding a table means adding a property that keeps both in
        /// step.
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

        /// <summary>
        /// This type comes from the Indm configuration namespace, not Isdm, even though it sits in
        /// this list, so the imports at the top must cover both namespaces.
        /// </summary>
        ISyncRepository<IndmConfigurationAttachment> IndmConfigurationAttachment { get; }
        ISyncRepository<IsdmConfigurationServiceCode> IsdmConfigurationServiceCode { get; }
        ISyncRepository<IsdmConfigurationActivityCategory> IsdmConfigurationActivityCategory { get; }
        ISyncRepository<IsdmConfigurationActivityTemplate> IsdmConfigurationActivityTemplate { get; }
        ISyncRepository<IsdmConfigurationCostType> IsdmConfigurationCostType { get; }
        ISyncRepository<IsdmConfigurationBillingType> IsdmConfigurationBillingType { get; }

        /// <summary>
        /// The confirmation repositories start with the header type, followed by Indm types and by
        /// Isdm project and service types, drawn from the three Confirmation namespaces imported
        /// above.
        /// </summary>
        ISyncRepository<IsdmConfirmationHeader> IsdmConfirmationHeader { get; }

        ISyncRepository<IndmAttachment> IndmAttachment { get; }

        /// <summary>
        /// GedmLocalStatusReference is exposed as a sync repository despite "Local" in its name;
        /// the interface type, not the name, decides which repository kind callers get.
        /// </summary>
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
        /// The service request data is split into four separate repositories: header, request, item
        /// and attachment.
        /// </summary>
        ISyncRepository<IsdmServiceRequestHeader> IsdmServiceRequestHeader { get; }

        ISyncRepository<IsdmServiceRequest> IsdmServiceRequest { get; }

        ISyncRepository<IsdmServiceRequestItem> IsdmServiceRequestItem { get; }

        ISyncRepository<IsdmServiceRequestAttachment> IsdmServiceRequestAttachment { get; }

        /// <summary>
        /// UserCalendar is also exposed through a sync repository, next to the view types that
        /// follow.
        /// </summary>
        ISyncRepository<UserCalendar> UserCalendar { get; }

        /// <summary>
        /// For these view types the property names end in DataView while the types end in View, so
        /// callers must use the property names CoworkerAttachmentDataView, CoworkerDataView and
        /// MyTaskDataView rather than the type names.
        /// </summary>
        ISyncRepository<CoworkerAttachmentView> CoworkerAttachmentDataView { get; }

        ISyncRepository<CoworkerView> CoworkerDataView { get; }

        ISyncRepository<MyTaskView> MyTaskDataView { get; }
        #endregion

        #region Local Repositories
        /// <summary>
        /// Gets the local attachment table.
        /// </summary>
        ILocalRepository<LocalAttachment> LocalAttachment { get; }

        /// <summary>
        /// Gets the local signature table.
        /// </summary>
        ILocalRepository<LocalSignature> LocalSignature { get; }

        /// <summary>
        /// Gets the local signature image table.
        /// </summary>
        ILocalRepository<LocalSignatureImage> LocalSignatureImage { get; }

        /// <summary>
        /// Gets local Menu Pages settings table.
        /// </summary>
        ILocalRepository<TabbedPageSetting> TabbedPagesSetting { get; }

        /// <summary>
        /// Gets local Menu Items settings table.
        /// </summary>
        ILocalRepository<MenuItemSetting> MenuItemSetting { get; }

        /// <summary>
        /// Gets local synchronization callbacks log.
        /// </summary>
        ILocalRepository<SyncLog> SyncLog { get; }

        /// <summary>
        /// Gets the local document type.
        /// </summary>
        ILocalRepository<LocalDocument> LocalDocument { get; }
        /// <summary>
        /// The local service request, item and attachment repositories share entity names with the
        /// sync service request types above, but they are separate ILocalRepository tables with
        /// their own Local types.
        /// </summary>
        ILocalRepository<LocalServiceRequest> LocalServiceRequest { get; }

        ILocalRepository<LocalServiceRequestItem> LocalServiceRequestItem { get; }

        ILocalRepository<LocalActivityAttachment> LocalActivityAttachment { get; }

        ILocalRepository<LocalServiceRequestAttachment> LocalServiceRequestAttachment { get; }

        /// <summary>
        /// Gets the local filters.
        /// </summary>
        ILocalRepository<LocalEntityFilter> LocalEntityFilter { get; }

        #endregion

        #region ISDM Repositories

        /// <summary>
        /// A second ISDM region continues the sync repositories with time-pause reasons and
        /// vacation types, then time, vacation request and activity data; which region a property
        /// sits in makes no difference to callers.
        /// </summary>
        ISyncRepository<IsdmConfigurationTimePauseReason> IsdmConfigurationTimePauseReason { get; }
        ISyncRepository<IsdmConfigurationVacationType> IsdmConfigurationVacationType { get; }

        /// <summary>
        /// Time, vacation request and activity each have a header type beside their entry type, and
        /// each of the two is exposed as its own repository.
        /// </summary>
        ISyncRepository<IsdmTime> IsdmTime { get; }
        ISyncRepository<IsdmTimeHeader> IsdmTimeHeader { get; }

        ISyncRepository<IsdmVacationRequest> IsdmVacationRequest { get; }
        ISyncRepository<IsdmVacationRequestHeader> IsdmVacationRequestHeader { get; }

        ISyncRepository<IsdmActivity> IsdmActivity { get; }
        ISyncRepository<IsdmActivityHeader> IsdmActivityHeader { get; }
        ISyncRepository<IsdmActivityAttachment> IsdmActivityAttachment { get; }

        #endregion ISDM Repositories
    }
}
