/*
 * Declares a read-only contract that exposes one repository per stored entity set, with the entity
 * types taken from the Old.V2_34 namespaces, so code in the Upgrade namespace can reach data in
 * that schema's shape. Repositories are split by interface: most are ISyncRepository<T>, and a
 * smaller group is ILocalRepository<T>. Within each kind, only the generic parameter tells one
 * repository from another. Every member is a get-only property, so consumers take repositories
 * from an implementer and never swap them out. Nothing here sets an order of access; any
 * sequencing is left to implementers and callers.
 */
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.DataModelLocal;
using WELDAVIK.DataModel.Old.V2_34.Activity.Activity.Isdm;
using WELDAVIK.DataModel.Old.V2_34.Configuration.Configuration.Indm;
using WELDAVIK.DataModel.Old.V2_34.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_34.Confirmation.Confirmation.Indm;
using WELDAVIK.DataModel.Old.V2_34.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_34.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Old.V2_34.Generic;
using WELDAVIK.DataModel.Old.V2_34.ServiceRequest.ServiceRequest.Isdm;
using WELDAVIK.DataModel.Old.V2_34.Time.Time.Isdm;
using WELDAVIK.DataModel.Old.V2_34.VacationRequest.VacationRequest.Isdm;
using WELDAVIK.DataModel.UserData.UserData.Indm;
using WELDAVIK.DataModel.View;

namespace ALTEVO.CALLAREL.Client.Upgrade
{
    /// <summary>
    /// The contract declares 50 ISyncRepository and 12 ILocalRepository properties. Unlike
    /// IAppDataContext_2_35, it has no MyTaskDataView member, so code that needs that view cannot
    /// be written against this interface.
    /// </summary>
    public interface IAppDataContext_2_34
    {
        /// <summary>
        /// The configuration repositories run from here down to IsdmConfigurationCostType. Their
        /// types bind to the Old.V2_34 imports, so changing same-named types in other version
        /// namespaces does not change what these properties hold.
        /// </summary>
        public ISyncRepository<IsdmConfigurationContact> IsdmConfigurationContact { get; }

        public ISyncRepository<IsdmConfigurationCurrency> IsdmConfigurationCurrency { get; }

        public ISyncRepository<IsdmConfigurationMaterial> IsdmConfigurationMaterial { get; }

        public ISyncRepository<IsdmConfigurationMaterialAllocation> IsdmConfigurationMaterialAllocation { get; }

        public ISyncRepository<IsdmConfigurationQuantityUnit> IsdmConfigurationQuantityUnit { get; }

        public ISyncRepository<IsdmConfigurationStatus> IsdmConfigurationStatus { get; }

        public ISyncRepository<IsdmConfigurationStatusValue> IsdmConfigurationStatusValue { get; }

        public ISyncRepository<IsdmConfigurationOperationType> IsdmConfigurationOperationType { get; }

        public ISyncRepository<IsdmConfigurationFileCategory> IsdmConfigurationFileCategory { get; }

        public ISyncRepository<IsdmConfigurationSystemContact> IsdmConfigurationSystemContact { get; }

        public ISyncRepository<IsdmConfigurationSystem> IsdmConfigurationSystem { get; }

        public ISyncRepository<IsdmConfigurationEmployeeResource> IsdmConfigurationEmployeeResource { get; }

        public ISyncRepository<IndmConfigurationAttachment> IndmConfigurationAttachment { get; }

        public ISyncRepository<IsdmConfigurationServiceCode> IsdmConfigurationServiceCode { get; }

        public ISyncRepository<IsdmConfigurationActivityCategory> IsdmConfigurationActivityCategory { get; }

        public ISyncRepository<IsdmConfigurationActivityTemplate> IsdmConfigurationActivityTemplate { get; }

        public ISyncRepository<IsdmConfigurationCostType> IsdmConfigurationCostType { get; }

        /// <summary>
        /// The confirmation repositories start here and mix Isdm, Indm and Gedm entity types.
        /// Project and service orders each get separate order, item and resource allocation
        /// repositories, and an implementer must supply every one.
        /// </summary>
        public ISyncRepository<IsdmConfirmationHeader> IsdmConfirmationHeader { get; }

        public ISyncRepository<IndmAttachment> IndmAttachment { get; }

        public ISyncRepository<GedmLocalReference> GedmLocalReference { get; }

        public ISyncRepository<GedmLocalStatusReference> GedmLocalStatusReference { get; }

        public ISyncRepository<IndmConfirmationCost> IndmConfirmationCost { get; }

        public ISyncRepository<IndmConfirmationObject> IndmConfirmationObject { get; }

        public ISyncRepository<IsdmConfirmationProjectOrder> IsdmConfirmationProjectOrder { get; }

        public ISyncRepository<IsdmConfirmationProjectOrderItem> IsdmConfirmationProjectOrderItem { get; }

        public ISyncRepository<IsdmConfirmationProjectResourceAllocation> IsdmConfirmationProjectResourceAllocation { get; }

        public ISyncRepository<IsdmConfirmationServiceOrder> IsdmConfirmationServiceOrder { get; }

        public ISyncRepository<IsdmConfirmationServiceOrderItem> IsdmConfirmationServiceOrderItem { get; }

        public ISyncRepository<IsdmConfirmationServiceResourceAllocation> IsdmConfirmationServiceResourceAllocation { get; }

        public ISyncRepository<IndmConfirmationMaterial> IndmConfirmationMaterial { get; }

        public ISyncRepository<IndmSignature> IndmSignature { get; }

        public ISyncRepository<IndmConfirmationChecklistItem> IndmConfirmationChecklistItem { get; }

        public ISyncRepository<IndmConfirmationChecklistPickList> IndmConfirmationChecklistPickList { get; }

        public ISyncRepository<IndmConfirmationServiceCodeItem> IndmConfirmationServiceCodeItem { get; }

        /// <summary>
        /// These four service request repositories are sync repositories. The similarly named
        /// LocalServiceRequest, LocalServiceRequestItem and LocalServiceRequestAttachment sit among
        /// the ILocalRepository members further down.
        /// </summary>
        public ISyncRepository<IsdmServiceRequestHeader> IsdmServiceRequestHeader { get; }

        public ISyncRepository<IsdmServiceRequest> IsdmServiceRequest { get; }

        public ISyncRepository<IsdmServiceRequestItem> IsdmServiceRequestItem { get; }

        public ISyncRepository<IsdmServiceRequestAttachment> IsdmServiceRequestAttachment { get; }

        public ISyncRepository<UserCalendar> UserCalendar { get; }

        /// <summary>
        /// The property names end in DataView while the entity types end in View. Searching by
        /// property name and searching by type name therefore give different spellings.
        /// </summary>
        public ISyncRepository<CoworkerAttachmentView> CoworkerAttachmentDataView { get; }

        public ISyncRepository<CoworkerView> CoworkerDataView { get; }

        /// <summary>
        /// From here through LocalEntityFilter, members are typed ILocalRepository&lt;T&gt; rather
        /// than ISyncRepository&lt;T&gt;. Code that needs one kind cannot take the other in its
        /// place.
        /// </summary>
        public ILocalRepository<LocalAttachment> LocalAttachment { get; }

        public ILocalRepository<LocalSignature> LocalSignature { get; }

        public ILocalRepository<LocalSignatureImage> LocalSignatureImage { get; }

        /// <summary>
        /// The property is spelled TabbedPagesSetting, in the plural, while its entity type is
        /// TabbedPageSetting. References must use the property's spelling.
        /// </summary>
        public ILocalRepository<TabbedPageSetting> TabbedPagesSetting { get; }

        public ILocalRepository<MenuItemSetting> MenuItemSetting { get; }

        public ILocalRepository<SyncLog> SyncLog { get; }

        public ILocalRepository<LocalDocument> LocalDocument { get; }

        public ILocalRepository<LocalServiceRequest> LocalServiceRequest { get; }

        public ILocalRepository<LocalServiceRequestItem> LocalServiceRequestItem { get; }

        public ILocalRepository<LocalActivityAttachment> LocalActivityAttachment { get; }

        public ILocalRepository<LocalServiceRequestAttachment> LocalServiceRequestAttachment { get; }
        public ILocalRepository<LocalEntityFilter> LocalEntityFilter { get; }

        #region Lookups
        /// <summary>
        /// The lookup repositories come after the local ones but are ISyncRepository&lt;T&gt;.
        /// Their position in the interface does not show what kind of repository they are.
        /// </summary>
        public ISyncRepository<IsdmConfigurationTimePauseReason> IsdmConfigurationTimePauseReason { get; }

        public ISyncRepository<IsdmConfigurationVacationType> IsdmConfigurationVacationType { get; }
        #endregion

        /// <summary>
        /// Time, vacation request and activity each have a header repository next to a detail
        /// repository. Activity also adds an attachment repository, which ends the contract.
        /// </summary>
        public ISyncRepository<IsdmTime> IsdmTime { get; }

        public ISyncRepository<IsdmTimeHeader> IsdmTimeHeader { get; }

        public ISyncRepository<IsdmVacationRequest> IsdmVacationRequest { get; }

        public ISyncRepository<IsdmVacationRequestHeader> IsdmVacationRequestHeader { get; }


        public ISyncRepository<IsdmActivity> IsdmActivity { get; }

        public ISyncRepository<IsdmActivityHeader> IsdmActivityHeader { get; }
        public ISyncRepository<IsdmActivityAttachment> IsdmActivityAttachment { get; }


    }
}
