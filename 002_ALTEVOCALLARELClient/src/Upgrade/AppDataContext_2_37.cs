/*
 * Exposes the client's data tables on top of the Azure cloud service context base. The tables use
 * the entity types of the WELDAVIK.DataModel.Old.V2_37 namespaces, plus some calendar, view and
 * local types. Each named property is a thin getter that calls SyncTable<T> or LocalTable<T>.
 * Those overrides ask the DryIoc container for a repository of the requested entity type. The
 * context keeps no repositories of its own: the container is the only state it adds, and how each
 * repository behaves depends on how that container registers it.
 */
using ALTEVO.CALLAREL.Client.Authentication;
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.DataModelLocal;
using ALTEVO.CALLAREL.Client.Interfaces;
using WELDAVIK.DataModel.UserData.UserData.Indm;
using WELDAVIK.DataModel.View;
using DryIoc;
using FluentResults;
using System;

namespace ALTEVO.CALLAREL.Client.Upgrade
{
    /// <summary>
    /// AADAccount is the account type handed to the base, so the login provider given to the
    /// constructor must be an ILoginProvider&lt;AADAccount&gt;.
    /// </summary>
    public class AppDataContext_2_37 : AzureCloudServiceContext<AADAccount>, IAppDataContext_2_37
    {
        /// <summary>
        /// Every repository this context hands out is resolved from this container. It is set once
        /// in the constructor and, having only a getter, can never be replaced afterwards.
        /// </summary>
        protected IContainer Container { get; }
        #region Constructor
        /// <summary>
        /// The arguments reach the base in its own order: options, loginProvider, syncHandler,
        /// clientFactory, localStorageDbProvider. This differs from this constructor's parameter
        /// order, so check both lists together if either signature changes. The client factory
        /// arrives as a Lazy, and this constructor never reads its Value, so the factory is not
        /// built here.
        /// </summary>
        public AppDataContext_2_37(IContainer container, ICloudServiceOptions options, ILoginProvider<AADAccount> loginProvider, Lazy<IMobileServiceClientFactory> clientFactory, ILocalStoreDbProvider localStorageDbProvider, ISyncHandler syncHandler)
            : base(options, loginProvider, syncHandler, clientFactory, localStorageDbProvider)
        {
            // This is assigned only after the base constructor has returned. Construction must
            // therefore be finished before the three overrides below can resolve anything.
            Container = container;
        }
        #endregion

        /// <summary>
        /// Each call resolves again from the container instead of caching. Whether two reads of the
        /// same property share one repository depends on the reuse chosen at registration. With
        /// DryIoc's default behaviour, an unregistered ISyncRepository&lt;T&gt; makes Resolve throw
        /// rather than return null.
        /// </summary>
        public override ISyncRepository<T> SyncTable<T>() => Container.Resolve<ISyncRepository<T>>();
        /// <summary>
        /// This follows the same pattern for the base context's plain IRepository&lt;T&gt;.
        /// Overriding it lets the container, not the base, pick the implementation.
        /// </summary>
        public override IRepository<T> Table<T>() => Container.Resolve<IRepository<T>>();
        /// <summary>
        /// Local repositories also come from the container. The properties in the Local region go
        /// through here, and every other named property uses SyncTable.
        /// </summary>
        public override ILocalRepository<T> LocalTable<T>() => Container.Resolve<ILocalRepository<T>>();

        #region Configuration
        /// <summary>
        /// Each of these getters runs SyncTable again on every read. A caller that needs one
        /// repository across several operations should keep the returned reference rather than read
        /// the property repeatedly.
        /// </summary>
        public ISyncRepository<WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm.IsdmConfigurationContact> IsdmConfigurationContact => SyncTable<WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm.IsdmConfigurationContact>();
        public ISyncRepository<WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm.IsdmConfigurationCurrency> IsdmConfigurationCurrency => SyncTable<WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm.IsdmConfigurationCurrency>();
        public ISyncRepository<WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm.IsdmConfigurationMaterial> IsdmConfigurationMaterial => SyncTable<WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm.IsdmConfigurationMaterial>();
        public ISyncRepository<WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm.IsdmConfigurationMaterialAllocation> IsdmConfigurationMaterialAllocation => SyncTable<WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm.IsdmConfigurationMaterialAllocation>();
        public ISyncRepository<WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm.IsdmConfigurationQuantityUnit> IsdmConfigurationQuantityUnit => SyncTable<WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm.IsdmConfigurationQuantityUnit>();
        public ISyncRepository<WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm.IsdmConfigurationOperationType> IsdmConfigurationOperationType => SyncTable<WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm.IsdmConfigurationOperationType>();
        public ISyncRepository<WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm.IsdmConfigurationStatus> IsdmConfigurationStatus => SyncTable<WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm.IsdmConfigurationStatus>();
        public ISyncRepository<WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm.IsdmConfigurationStatusValue> IsdmConfigurationStatusValue => SyncTable<WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm.IsdmConfigurationStatusValue>();
        public ISyncRepository<WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm.IsdmConfigurationFileCategory> IsdmConfigurationFileCategory => SyncTable<WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm.IsdmConfigurationFileCategory>();
        public ISyncRepository<WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm.IsdmConfigurationSystemContact> IsdmConfigurationSystemContact => SyncTable<WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm.IsdmConfigurationSystemContact>();
        public ISyncRepository<WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm.IsdmConfigurationSystem> IsdmConfigurationSystem => SyncTable<WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm.IsdmConfigurationSystem>();
        /// <summary>
        /// This is the only type in the Configuration region taken from the Configuration.Indm
        /// namespace rather than Configuration.Isdm. It still goes through SyncTable like its
        /// neighbours.
        /// </summary>
        public ISyncRepository<WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Indm.IndmConfigurationAttachment> IndmConfigurationAttachment => SyncTable<WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Indm.IndmConfigurationAttachment>();
        public ISyncRepository<WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm.IsdmConfigurationTimePauseReason> IsdmConfigurationTimePauseReason => SyncTable<WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm.IsdmConfigurationTimePauseReason>();
        public ISyncRepository<WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm.IsdmConfigurationServiceCode> IsdmConfigurationServiceCode => SyncTable<WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm.IsdmConfigurationServiceCode>();
        public ISyncRepository<WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm.IsdmConfigurationActivityCategory> IsdmConfigurationActivityCategory => SyncTable<WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm.IsdmConfigurationActivityCategory>();
        public ISyncRepository<WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm.IsdmConfigurationActivityTemplate> IsdmConfigurationActivityTemplate => SyncTable<WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm.IsdmConfigurationActivityTemplate>();
        public ISyncRepository<WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm.IsdmConfigurationCostType> IsdmConfigurationCostType => SyncTable<WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm.IsdmConfigurationCostType>();
        #endregion
        #region Confirmatation
        /// <summary>
        /// This region also holds two types from the Generic namespace and, further down, one from
        /// the Configuration namespace. Regions here do not follow namespaces, so search by type
        /// name rather than by region when adding or removing a table.
        /// </summary>
        public ISyncRepository<WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Isdm.Project.IsdmConfirmationHeader> IsdmConfirmationHeader => SyncTable<WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Isdm.Project.IsdmConfirmationHeader>();
        public ISyncRepository<WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Indm.IndmAttachment> IndmAttachment => SyncTable<WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Indm.IndmAttachment>();
        public ISyncRepository<WELDAVIK.DataModel.Old.V2_37.Generic.GedmLocalReference> GedmLocalReference => SyncTable<WELDAVIK.DataModel.Old.V2_37.Generic.GedmLocalReference>();
        public ISyncRepository<WELDAVIK.DataModel.Old.V2_37.Generic.GedmLocalStatusReference> GedmLocalStatusReference => SyncTable<WELDAVIK.DataModel.Old.V2_37.Generic.GedmLocalStatusReference>();
        public ISyncRepository<WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Indm.IndmConfirmationCost> IndmConfirmationCost => SyncTable<WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Indm.IndmConfirmationCost>();
        public ISyncRepository<WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Indm.IndmConfirmationObject> IndmConfirmationObject => SyncTable<WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Indm.IndmConfirmationObject>();
        #region Project
        /// <summary>
        /// The Project and Service subregions mirror each other with an order, an order item and a
        /// resource allocation table, each taken from its own Isdm.Project or Isdm.Service
        /// namespace.
        /// </summary>
        public ISyncRepository<WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Isdm.Project.IsdmConfirmationProjectOrder> IsdmConfirmationProjectOrder => SyncTable<WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Isdm.Project.IsdmConfirmationProjectOrder>();
        public ISyncRepository<WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Isdm.Project.IsdmConfirmationProjectOrderItem> IsdmConfirmationProjectOrderItem => SyncTable<WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Isdm.Project.IsdmConfirmationProjectOrderItem>();
        public ISyncRepository<WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Isdm.Project.IsdmConfirmationProjectResourceAllocation> IsdmConfirmationProjectResourceAllocation => SyncTable<WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Isdm.Project.IsdmConfirmationProjectResourceAllocation>();
        #endregion
        #region Service
        public ISyncRepository<WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Isdm.Service.IsdmConfirmationServiceOrder> IsdmConfirmationServiceOrder => SyncTable<WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Isdm.Service.IsdmConfirmationServiceOrder>();
        public ISyncRepository<WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Isdm.Service.IsdmConfirmationServiceOrderItem> IsdmConfirmationServiceOrderItem => SyncTable<WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Isdm.Service.IsdmConfirmationServiceOrderItem>();
        public ISyncRepository<WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Isdm.Service.IsdmConfirmationServiceResourceAllocation> IsdmConfirmationServiceResourceAllocation => SyncTable<WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Isdm.Service.IsdmConfirmationServiceResourceAllocation>();
        #endregion
        public ISyncRepository<WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm.IsdmConfigurationEmployeeResource> IsdmConfigurationEmployeeResource => SyncTable<WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm.IsdmConfigurationEmployeeResource>();
        public ISyncRepository<WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Indm.IndmConfirmationMaterial> IndmConfirmationMaterial => SyncTable<WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Indm.IndmConfirmationMaterial>();
        public ISyncRepository<WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Indm.IndmSignature> IndmSignature => SyncTable<WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Indm.IndmSignature>();
        public ISyncRepository<WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Indm.IndmConfirmationChecklistItem> IndmConfirmationChecklistItem => SyncTable<WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Indm.IndmConfirmationChecklistItem>();
        public ISyncRepository<WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Indm.IndmConfirmationChecklistPickList> IndmConfirmationChecklistPickList => SyncTable<WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Indm.IndmConfirmationChecklistPickList>();
        public ISyncRepository<WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Indm.IndmConfirmationServiceCodeItem> IndmConfirmationServiceCodeItem => SyncTable<WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Indm.IndmConfirmationServiceCodeItem>();
        #endregion
        #region ServiceRequest
        /// <summary>
        /// Header, request, item and attachment are four separate repositories. Nothing in this
        /// class links them, so any parent-child consistency is left to the code that uses them.
        /// </summary>
        public ISyncRepository<WELDAVIK.DataModel.Old.V2_37.ServiceRequest.ServiceRequest.Isdm.IsdmServiceRequestHeader> IsdmServiceRequestHeader => SyncTable<WELDAVIK.DataModel.Old.V2_37.ServiceRequest.ServiceRequest.Isdm.IsdmServiceRequestHeader>();
        public ISyncRepository<WELDAVIK.DataModel.Old.V2_37.ServiceRequest.ServiceRequest.Isdm.IsdmServiceRequest> IsdmServiceRequest => SyncTable<WELDAVIK.DataModel.Old.V2_37.ServiceRequest.ServiceRequest.Isdm.IsdmServiceRequest>();
        public ISyncRepository<WELDAVIK.DataModel.Old.V2_37.ServiceRequest.ServiceRequest.Isdm.IsdmServiceRequestItem> IsdmServiceRequestItem => SyncTable<WELDAVIK.DataModel.Old.V2_37.ServiceRequest.ServiceRequest.Isdm.IsdmServiceRequestItem>();
        public ISyncRepository<WELDAVIK.DataModel.Old.V2_37.ServiceRequest.ServiceRequest.Isdm.IsdmServiceRequestAttachment> IsdmServiceRequestAttachment => SyncTable<WELDAVIK.DataModel.Old.V2_37.ServiceRequest.ServiceRequest.Isdm.IsdmServiceRequestAttachment>();
        #endregion
        #region Time
        /// <summary>
        /// Time entries and their headers are synced tables from the V2_37 Time namespace.
        /// </summary>
        public ISyncRepository<WELDAVIK.DataModel.Old.V2_37.Time.Time.Isdm.IsdmTime> IsdmTime => SyncTable<WELDAVIK.DataModel.Old.V2_37.Time.Time.Isdm.IsdmTime>();
        public ISyncRepository<WELDAVIK.DataModel.Old.V2_37.Time.Time.Isdm.IsdmTimeHeader> IsdmTimeHeader => SyncTable<WELDAVIK.DataModel.Old.V2_37.Time.Time.Isdm.IsdmTimeHeader>();
        #endregion
        #region Vacation
        /// <summary>
        /// The vacation type table comes from the Configuration namespace but is grouped here with
        /// the vacation request tables.
        /// </summary>
        public ISyncRepository<WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm.IsdmConfigurationVacationType> IsdmConfigurationVacationType => SyncTable<WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm.IsdmConfigurationVacationType>();
        public ISyncRepository<WELDAVIK.DataModel.Old.V2_37.VacationRequest.VacationRequest.Isdm.IsdmVacationRequest> IsdmVacationRequest => SyncTable<WELDAVIK.DataModel.Old.V2_37.VacationRequest.VacationRequest.Isdm.IsdmVacationRequest>();
        public ISyncRepository<WELDAVIK.DataModel.Old.V2_37.VacationRequest.VacationRequest.Isdm.IsdmVacationRequestHeader> IsdmVacationRequestHeader => SyncTable<WELDAVIK.DataModel.Old.V2_37.VacationRequest.VacationRequest.Isdm.IsdmVacationRequestHeader>();
        #endregion
        #region Activity
        public ISyncRepository<WELDAVIK.DataModel.Old.V2_37.Activity.Activity.Isdm.IsdmActivity> IsdmActivity => SyncTable<WELDAVIK.DataModel.Old.V2_37.Activity.Activity.Isdm.IsdmActivity>();
        public ISyncRepository<WELDAVIK.DataModel.Old.V2_37.Activity.Activity.Isdm.IsdmActivityHeader> IsdmActivityHeader => SyncTable<WELDAVIK.DataModel.Old.V2_37.Activity.Activity.Isdm.IsdmActivityHeader>();
        public ISyncRepository<WELDAVIK.DataModel.Old.V2_37.Activity.Activity.Isdm.IsdmActivityAttachment> IsdmActivityAttachment => SyncTable<WELDAVIK.DataModel.Old.V2_37.Activity.Activity.Isdm.IsdmActivityAttachment>();
        /// <summary>
        /// UserCalendar is the only type in this region not taken from the V2_37 namespaces. It
        /// resolves through the WELDAVIK.DataModel.UserData.UserData.Indm import.
        /// </summary>
        public ISyncRepository<UserCalendar> UserCalendar => SyncTable<UserCalendar>();
        #endregion
        #region Views
        /// <summary>
        /// View types from WELDAVIK.DataModel.View are exposed as sync repositories too. Their
        /// property names carry a DataView suffix that the type names lack, so property and type
        /// names differ here.
        /// </summary>
        public ISyncRepository<CoworkerAttachmentView> CoworkerAttachmentDataView => SyncTable<CoworkerAttachmentView>();
        public ISyncRepository<CoworkerView> CoworkerDataView => SyncTable<CoworkerView>();
        public ISyncRepository<MyTaskView> MyTaskDataView => SyncTable<MyTaskView>();
        #endregion
        #region Local
        /// <summary>
        /// These types come from the DataModelLocal import and go through LocalTable, the only path
        /// in this class that yields an ILocalRepository.
        /// </summary>
        public ILocalRepository<LocalSignature> LocalSignature => LocalTable<LocalSignature>();
        public ILocalRepository<LocalSignatureImage> LocalSignatureImage => LocalTable<LocalSignatureImage>();
        public ILocalRepository<LocalServiceRequest> LocalServiceRequest => LocalTable<LocalServiceRequest>();
        public ILocalRepository<LocalServiceRequestItem> LocalServiceRequestItem => LocalTable<LocalServiceRequestItem>();
        /// <summary>
        /// The property name TabbedPagesSetting is plural while the type TabbedPageSetting is not.
        /// Anything that refers to the property by name must use the plural spelling.
        /// </summary>
        public ILocalRepository<TabbedPageSetting> TabbedPagesSetting => LocalTable<TabbedPageSetting>();
        public ILocalRepository<MenuItemSetting> MenuItemSetting => LocalTable<MenuItemSetting>();
        /// <summary>
        /// SyncLog goes through LocalTable rather than SyncTable, so its repository is an
        /// ILocalRepository like the rest of this region.
        /// </summary>
        public ILocalRepository<SyncLog> SyncLog => LocalTable<SyncLog>();
        public ILocalRepository<LocalAttachment> LocalAttachment => LocalTable<LocalAttachment>();
        public ILocalRepository<LocalActivityAttachment> LocalActivityAttachment => LocalTable<LocalActivityAttachment>();
        public ILocalRepository<LocalDocument> LocalDocument => LocalTable<LocalDocument>();
        public ILocalRepository<LocalServiceRequestAttachment> LocalServiceRequestAttachment => LocalTable<LocalServiceRequestAttachment>();
        public ILocalRepository<LocalEntityFilter> LocalEntityFilter => LocalTable<LocalEntityFilter>();
        #endregion
    }
}
