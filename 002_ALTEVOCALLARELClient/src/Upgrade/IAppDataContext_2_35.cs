/*
 * Declares a read-only contract that exposes one repository per stored entity set, with the entity
 * types drawn from the Old.V2_35 namespaces, so code in the Upgrade namespace can reach data in
 * that schema's shape. Most members are ISyncRepository<T>, and a group inside the Local Tables
 * region is ILocalRepository<T>. The region markers group members by area only and do not change
 * how anything compiles. Each member is a get-only property, so consumers read repositories from
 * an implementer and cannot replace them. Any order of access is set by implementers and callers.
 */
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.DataModelLocal;
using WELDAVIK.DataModel.Old.V2_35.Activity.Activity.Isdm;
using WELDAVIK.DataModel.Old.V2_35.Configuration.Configuration.Indm;
using WELDAVIK.DataModel.Old.V2_35.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_35.Confirmation.Confirmation.Indm;
using WELDAVIK.DataModel.Old.V2_35.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_35.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Old.V2_35.Generic;
using WELDAVIK.DataModel.Old.V2_35.ServiceRequest.ServiceRequest.Isdm;
using WELDAVIK.DataModel.Old.V2_35.Time.Time.Isdm;
using WELDAVIK.DataModel.Old.V2_35.VacationRequest.VacationRequest.Isdm;
using WELDAVIK.DataModel.UserData.UserData.Indm;
using WELDAVIK.DataModel.View;

namespace ALTEVO.CALLAREL.Client.Upgrade
{
    /// <summary>
    /// The contract declares 51 ISyncRepository and 12 ILocalRepository properties. Compared with
    /// IAppDataContext_2_34, the only added member is MyTaskDataView, and every other property name
    /// appears in both interfaces.
    /// </summary>
    public interface IAppDataContext_2_35
    {
        #region 1X Configuration
        /// <summary>
        /// These configuration repositories bind to the Old.V2_35 imports. Even though the property
        /// names match IAppDataContext_2_34, the generic types are distinct types, so a repository
        /// from one contract cannot be assigned to the other.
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
        #endregion

        #region Confirmation
        /// <summary>
        /// The confirmation region mixes Isdm, Indm and Gedm entity types. Project and service
        /// orders each have separate order, item and resource allocation repositories, and an
        /// implementer must supply all of them.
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
        #endregion

        #region Service request
        /// <summary>
        /// These service request repositories are sync repositories. The similarly named local
        /// types appear under Local Tables, so each area has both an ISyncRepository side and an
        /// ILocalRepository side.
        /// </summary>
        public ISyncRepository<IsdmServiceRequestHeader> IsdmServiceRequestHeader { get; }

        public ISyncRepository<IsdmServiceRequest> IsdmServiceRequest { get; }

        public ISyncRepository<IsdmServiceRequestItem> IsdmServiceRequestItem { get; }

        public ISyncRepository<IsdmServiceRequestAttachment> IsdmServiceRequestAttachment { get; }
        #endregion

        #region User Data/Configuration
        /// <summary>
        /// UserCalendar is the only member of this region. Its type is not named through any
        /// Old.V2_35 prefix.
        /// </summary>
        public ISyncRepository<UserCalendar> UserCalendar { get; }
        #endregion

        #region Views
        /// <summary>
        /// In the views region, property names end in DataView while their types end in View.
        /// Searching by property name and by type name gives different spellings.
        /// </summary>
        public ISyncRepository<CoworkerAttachmentView> CoworkerAttachmentDataView { get; }

        public ISyncRepository<CoworkerView> CoworkerDataView { get; }
        /// <summary>
        /// MyTaskDataView is the member that sets this contract apart from IAppDataContext_2_34.
        /// Code that depends on it can only be written against this interface.
        /// </summary>
        public ISyncRepository<MyTaskView> MyTaskDataView { get; }
        #endregion

        #region  Local Tables
        /// <summary>
        /// All twelve ILocalRepository&lt;T&gt; properties sit in this region, from LocalAttachment
        /// to LocalEntityFilter. Swapping them for ISyncRepository&lt;T&gt; would change the
        /// contract for every implementer.
        /// </summary>
        public ILocalRepository<LocalAttachment> LocalAttachment { get; }

        public ILocalRepository<LocalSignature> LocalSignature { get; }

        public ILocalRepository<LocalSignatureImage> LocalSignatureImage { get; }

        /// <summary>
        /// The property is spelled TabbedPagesSetting, in the plural, while its type is
        /// TabbedPageSetting. References must follow the property spelling.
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
        /// The lookups region is nested inside Local Tables, yet both of its members are
        /// ISyncRepository&lt;T&gt;. The region placement does not mark them as local repositories.
        /// </summary>
        public ISyncRepository<IsdmConfigurationTimePauseReason> IsdmConfigurationTimePauseReason { get; }

        public ISyncRepository<IsdmConfigurationVacationType> IsdmConfigurationVacationType { get; }
        #endregion
        #endregion

        #region Time
        /// <summary>
        /// The time repositories pair a header type with a detail type, and the vacation request
        /// region below follows the same pattern.
        /// </summary>
        public ISyncRepository<IsdmTime> IsdmTime { get; }

        public ISyncRepository<IsdmTimeHeader> IsdmTimeHeader { get; }
        #endregion

        #region Vacation request
        public ISyncRepository<IsdmVacationRequest> IsdmVacationRequest { get; }

        public ISyncRepository<IsdmVacationRequestHeader> IsdmVacationRequestHeader { get; }
        #endregion


        /// <summary>
        /// The activity repositories sit outside any region. Header, detail and attachment each get
        /// their own sync repository, and the attachment repository is the final member.
        /// </summary>
        public ISyncRepository<IsdmActivity> IsdmActivity { get; }

        public ISyncRepository<IsdmActivityHeader> IsdmActivityHeader { get; }
        public ISyncRepository<IsdmActivityAttachment> IsdmActivityAttachment { get; }

    }
}
