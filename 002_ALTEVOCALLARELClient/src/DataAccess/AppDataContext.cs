/*
 * Exposes every data table the app uses as a typed repository property, each resolved on access
 * from a DryIoc container. The three generic accessors SyncTable, Table and LocalTable override
 * abstract members of the cloud-service context and simply ask the container for
 * ISyncRepository<T>, IRepository<T> or ILocalRepository<T>. The typed properties call SyncTable
 * for server-synchronised models from the configuration, confirmation, service request, time,
 * vacation, activity, user data and view namespaces. They call LocalTable for device-only models
 * from the local data model namespace. Login, sync handling and the SQLite store are handed to the
 * base class through the constructor.
 */
using ALTEVO.CALLAREL.Client.Authentication;
using DryIoc;
using System;
using ALTEVO.CALLAREL.Client.Interfaces;
using ConfigurationIsdm = WELDAVIK.DataModel.Configuration.Configuration.Isdm;
using ConfigurationIndm = WELDAVIK.DataModel.Configuration.Configuration.Indm;
using ConfirmationIndm = WELDAVIK.DataModel.Confirmation.Confirmation.Indm;
using ProjectConfirmation = WELDAVIK.DataModel.Confirmation.Confirmation.Isdm.Project;
using ServiceConfirmation = WELDAVIK.DataModel.Confirmation.Confirmation.Isdm.Service;
using GenericModels = WELDAVIK.DataModel.Generic;
using ServiceRequestIsdm = WELDAVIK.DataModel.ServiceRequest.ServiceRequest.Isdm;
using TimeModels = WELDAVIK.DataModel.Time;
using VacationRequestIsdm = WELDAVIK.DataModel.VacationRequest.VacationRequest.Isdm;
using ActivityModels = WELDAVIK.DataModel.Activity;
using UserDataIndm = WELDAVIK.DataModel.UserData.UserData.Indm;
using DataViews = WELDAVIK.DataModel.View;
using LocalModels = ALTEVO.CALLAREL.Client.DataModelLocal;
namespace ALTEVO.CALLAREL.Client.DataAccess {
    /// <summary>
    /// Concrete context the rest of the app reaches through IAppDataContext. The base class passes
    /// its runtime type to the local store builder when defining tables, so the type that builder
    /// receives is this one, with all the properties declared here, not the abstract base.
    /// </summary>
    public class AppDataContext : AzureCloudServiceContext<AADAccount>, IAppDataContext {

        /// <summary>
        /// Container used as a service locator by the table accessors. It must hold a registration
        /// for every repository type a property asks for, or resolution fails when that property is
        /// read.
        /// </summary>
        protected IContainer Container { get; }

        /// <summary>
        /// Keeps the container for repository lookup and forwards the rest to the base context,
        /// which rejects a null local store provider or sync handler with ArgumentNullException. A
        /// null container is stored as is and only fails when a table accessor is first used.
        /// </summary>
        public AppDataContext(
            IContainer container,
            ICloudServiceOptions options,
            ILoginProvider<AADAccount> loginProvider,
            Lazy<IMobileServiceClientFactory> clientFactory,
            ILocalStoreDbProvider localStorageDbProvider,
            ISyncHandler syncHandler)
        : base(options, loginProvider, syncHandler, clientFactory, localStorageDbProvider) {
            Container = container;
        }

        /// <summary>
        /// Resolves on every call rather than caching. Whether two reads of the same property
        /// return the same repository object depends on the reuse the container registration gives
        /// ISyncRepository&lt;T&gt;. T is bound to IData by the abstract declaration.
        /// </summary>
        public override ISyncRepository<T> SyncTable<T>() => Container.Resolve<ISyncRepository<T>>();
        /// <summary>
        /// Resolves the plain repository for T the same way. None of the properties below go
        /// through it, so it only serves callers that ask for Table&lt;T&gt; directly.
        /// </summary>
        public override IRepository<T> Table<T>() => Container.Resolve<IRepository<T>>();
        /// <summary>
        /// Resolves the device-only repository; the properties from LocalSignature onward use it
        /// instead of SyncTable.
        /// </summary>
        public override ILocalRepository<T> LocalTable<T>() => Container.Resolve<ILocalRepository<T>>();

        /// <summary>
        /// Each property below is a one-line shortcut for SyncTable with its model type and
        /// re-resolves on every read. Adding a model means adding a property here and a matching
        /// container registration.
        /// </summary>
        public ISyncRepository<ConfigurationIsdm.IsdmConfigurationContact> IsdmConfigurationContact => SyncTable<ConfigurationIsdm.IsdmConfigurationContact>();
        public ISyncRepository<ConfigurationIsdm.IsdmConfigurationCurrency> IsdmConfigurationCurrency => SyncTable<ConfigurationIsdm.IsdmConfigurationCurrency>();
        public ISyncRepository<ConfigurationIsdm.IsdmConfigurationMaterial> IsdmConfigurationMaterial => SyncTable<ConfigurationIsdm.IsdmConfigurationMaterial>();
        public ISyncRepository<ConfigurationIsdm.IsdmConfigurationMaterialAllocation> IsdmConfigurationMaterialAllocation => SyncTable<ConfigurationIsdm.IsdmConfigurationMaterialAllocation>();
        public ISyncRepository<ConfigurationIsdm.IsdmConfigurationQuantityUnit> IsdmConfigurationQuantityUnit => SyncTable<ConfigurationIsdm.IsdmConfigurationQuantityUnit>();
        public ISyncRepository<ConfigurationIsdm.IsdmConfigurationOperationType> IsdmConfigurationOperationType => SyncTable<ConfigurationIsdm.IsdmConfigurationOperationType>();
        public ISyncRepository<ConfigurationIsdm.IsdmConfigurationStatus> IsdmConfigurationStatus => SyncTable<ConfigurationIsdm.IsdmConfigurationStatus>();
        public ISyncRepository<ConfigurationIsdm.IsdmConfigurationStatusValue> IsdmConfigurationStatusValue => SyncTable<ConfigurationIsdm.IsdmConfigurationStatusValue>();
        public ISyncRepository<ConfigurationIsdm.IsdmConfigurationFileCategory> IsdmConfigurationFileCategory => SyncTable<ConfigurationIsdm.IsdmConfigurationFileCategory>();
        public ISyncRepository<ConfigurationIsdm.IsdmConfigurationSystemContact> IsdmConfigurationSystemContact => SyncTable<ConfigurationIsdm.IsdmConfigurationSystemContact>();
        public ISyncRepository<ConfigurationIsdm.IsdmConfigurationSystem> IsdmConfigurationSystem => SyncTable<ConfigurationIsdm.IsdmConfigurationSystem>();
        /// <summary>
        /// Comes from the Indm configuration namespace while its neighbours come from Isdm; both
        /// kinds go through the same SyncTable path.
        /// </summary>
        public ISyncRepository<ConfigurationIndm.IndmConfigurationAttachment> IndmConfigurationAttachment => SyncTable<ConfigurationIndm.IndmConfigurationAttachment>();
        public ISyncRepository<ConfigurationIsdm.IsdmConfigurationTimePauseReason> IsdmConfigurationTimePauseReason => SyncTable<ConfigurationIsdm.IsdmConfigurationTimePauseReason>();
        public ISyncRepository<ConfigurationIsdm.IsdmConfigurationServiceCode> IsdmConfigurationServiceCode => SyncTable<ConfigurationIsdm.IsdmConfigurationServiceCode>();
        public ISyncRepository<ConfigurationIsdm.IsdmConfigurationActivityCategory> IsdmConfigurationActivityCategory => SyncTable<ConfigurationIsdm.IsdmConfigurationActivityCategory>();
        public ISyncRepository<ConfigurationIsdm.IsdmConfigurationActivityTemplate> IsdmConfigurationActivityTemplate => SyncTable<ConfigurationIsdm.IsdmConfigurationActivityTemplate>();
        public ISyncRepository<ConfigurationIsdm.IsdmConfigurationCostType> IsdmConfigurationCostType => SyncTable<ConfigurationIsdm.IsdmConfigurationCostType>();
        public ISyncRepository<ConfigurationIsdm.IsdmConfigurationBillingType> IsdmConfigurationBillingType => SyncTable<ConfigurationIsdm.IsdmConfigurationBillingType>();
        /// <summary>
        /// Confirmation models start here, drawn from the project, service and Indm confirmation
        /// namespaces and interleaved rather than grouped by namespace.
        /// </summary>
        public ISyncRepository<ProjectConfirmation.IsdmConfirmationHeader> IsdmConfirmationHeader => SyncTable<ProjectConfirmation.IsdmConfirmationHeader>();
        public ISyncRepository<ConfirmationIndm.IndmAttachment> IndmAttachment => SyncTable<ConfirmationIndm.IndmAttachment>();
        /// <summary>
        /// Generic model synchronised like the others, despite the word Local in its type name; the
        /// device-only repositories are the LocalTable ones further down.
        /// </summary>
        public ISyncRepository<GenericModels.GedmLocalStatusReference> GedmLocalStatusReference => SyncTable<GenericModels.GedmLocalStatusReference>();
        public ISyncRepository<ConfirmationIndm.IndmConfirmationCost> IndmConfirmationCost => SyncTable<ConfirmationIndm.IndmConfirmationCost>();
        public ISyncRepository<ConfirmationIndm.IndmConfirmationObject> IndmConfirmationObject => SyncTable<ConfirmationIndm.IndmConfirmationObject>();
        public ISyncRepository<ProjectConfirmation.IsdmConfirmationProjectOrder> IsdmConfirmationProjectOrder => SyncTable<ProjectConfirmation.IsdmConfirmationProjectOrder>();
        public ISyncRepository<ProjectConfirmation.IsdmConfirmationProjectOrderItem> IsdmConfirmationProjectOrderItem => SyncTable<ProjectConfirmation.IsdmConfirmationProjectOrderItem>();
        public ISyncRepository<ProjectConfirmation.IsdmConfirmationProjectResourceAllocation> IsdmConfirmationProjectResourceAllocation => SyncTable<ProjectConfirmation.IsdmConfirmationProjectResourceAllocation>();
        public ISyncRepository<ServiceConfirmation.IsdmConfirmationServiceOrder> IsdmConfirmationServiceOrder => SyncTable<ServiceConfirmation.IsdmConfirmationServiceOrder>();
        public ISyncRepository<ServiceConfirmation.IsdmConfirmationServiceOrderItem> IsdmConfirmationServiceOrderItem => SyncTable<ServiceConfirmation.IsdmConfirmationServiceOrderItem>();
        public ISyncRepository<ServiceConfirmation.IsdmConfirmationServiceResourceAllocation> IsdmConfirmationServiceResourceAllocation => SyncTable<ServiceConfirmation.IsdmConfirmationServiceResourceAllocation>();
        public ISyncRepository<ConfigurationIsdm.IsdmConfigurationEmployeeResource> IsdmConfigurationEmployeeResource => SyncTable<ConfigurationIsdm.IsdmConfigurationEmployeeResource>();
        public ISyncRepository<ConfirmationIndm.IndmConfirmationMaterial> IndmConfirmationMaterial => SyncTable<ConfirmationIndm.IndmConfirmationMaterial>();
        public ISyncRepository<ConfirmationIndm.IndmSignature> IndmSignature => SyncTable<ConfirmationIndm.IndmSignature>();
        public ISyncRepository<ConfirmationIndm.IndmConfirmationChecklistItem> IndmConfirmationChecklistItem => SyncTable<ConfirmationIndm.IndmConfirmationChecklistItem>();
        public ISyncRepository<ConfirmationIndm.IndmConfirmationChecklistPickList> IndmConfirmationChecklistPickList => SyncTable<ConfirmationIndm.IndmConfirmationChecklistPickList>();
        public ISyncRepository<ConfirmationIndm.IndmConfirmationServiceCodeItem> IndmConfirmationServiceCodeItem => SyncTable<ConfirmationIndm.IndmConfirmationServiceCodeItem>();
        public ISyncRepository<ServiceRequestIsdm.IsdmServiceRequestHeader> IsdmServiceRequestHeader => SyncTable<ServiceRequestIsdm.IsdmServiceRequestHeader>();
        public ISyncRepository<ServiceRequestIsdm.IsdmServiceRequest> IsdmServiceRequest => SyncTable<ServiceRequestIsdm.IsdmServiceRequest>();
        public ISyncRepository<ServiceRequestIsdm.IsdmServiceRequestItem> IsdmServiceRequestItem => SyncTable<ServiceRequestIsdm.IsdmServiceRequestItem>();
        public ISyncRepository<ServiceRequestIsdm.IsdmServiceRequestAttachment> IsdmServiceRequestAttachment => SyncTable<ServiceRequestIsdm.IsdmServiceRequestAttachment>();
        public ISyncRepository<TimeModels.IsdmTime> IsdmTime => SyncTable<TimeModels.IsdmTime>();
        public ISyncRepository<TimeModels.IsdmTimeHeader> IsdmTimeHeader => SyncTable<TimeModels.IsdmTimeHeader>();
        public ISyncRepository<ConfigurationIsdm.IsdmConfigurationVacationType> IsdmConfigurationVacationType => SyncTable<ConfigurationIsdm.IsdmConfigurationVacationType>();
        /// <summary>
        /// Vacation requests and their headers are synchronised like the vacation type
        /// configuration just above.
        /// </summary>
        public ISyncRepository<VacationRequestIsdm.IsdmVacationRequest> IsdmVacationRequest => SyncTable<VacationRequestIsdm.IsdmVacationRequest>();
        public ISyncRepository<VacationRequestIsdm.IsdmVacationRequestHeader> IsdmVacationRequestHeader => SyncTable<VacationRequestIsdm.IsdmVacationRequestHeader>();
        public ISyncRepository<ActivityModels.IsdmActivity> IsdmActivity => SyncTable<ActivityModels.IsdmActivity>();
        public ISyncRepository<ActivityModels.IsdmActivityHeader> IsdmActivityHeader => SyncTable<ActivityModels.IsdmActivityHeader>();
        public ISyncRepository<ActivityModels.IsdmActivityAttachment> IsdmActivityAttachment => SyncTable<ActivityModels.IsdmActivityAttachment>();
        public ISyncRepository<UserDataIndm.UserCalendar> UserCalendar => SyncTable<UserDataIndm.UserCalendar>();
        /// <summary>
        /// Views from the View namespace are read through the same synchronised repository type as
        /// the tables. The property names add DataView while the model names end in View, so
        /// CoworkerDataView serves CoworkerView.
        /// </summary>
        public ISyncRepository<DataViews.CoworkerAttachmentView> CoworkerAttachmentDataView => SyncTable<DataViews.CoworkerAttachmentView>();
        public ISyncRepository<DataViews.CoworkerView> CoworkerDataView => SyncTable<DataViews.CoworkerView>();
        public ISyncRepository<DataViews.MyTaskView> MyTaskDataView => SyncTable<DataViews.MyTaskView>();

        /// <summary>
        /// From here on each property resolves an ILocalRepository through LocalTable, so these
        /// types use the device-only repository type rather than the synchronised one.
        /// </summary>
        public ILocalRepository<LocalModels.LocalSignature> LocalSignature => LocalTable<LocalModels.LocalSignature>();
        public ILocalRepository<LocalModels.LocalSignatureImage> LocalSignatureImage => LocalTable<LocalModels.LocalSignatureImage>();
        public ILocalRepository<LocalModels.LocalServiceRequest> LocalServiceRequest => LocalTable<LocalModels.LocalServiceRequest>();
        public ILocalRepository<LocalModels.LocalServiceRequestItem> LocalServiceRequestItem => LocalTable<LocalModels.LocalServiceRequestItem>();
        /// <summary>
        /// The property name is plural while the model type is the singular TabbedPageSetting;
        /// callers must use the property name as written.
        /// </summary>
        public ILocalRepository<LocalModels.TabbedPageSetting> TabbedPagesSetting => LocalTable<LocalModels.TabbedPageSetting>();
        public ILocalRepository<LocalModels.MenuItemSetting> MenuItemSetting => LocalTable<LocalModels.MenuItemSetting>();
        /// <summary>
        /// Although named SyncLog, this type is served by a local repository, not a synchronised
        /// one.
        /// </summary>
        public ILocalRepository<LocalModels.SyncLog> SyncLog => LocalTable<LocalModels.SyncLog>();
        public ILocalRepository<LocalModels.LocalAttachment> LocalAttachment => LocalTable<LocalModels.LocalAttachment>();
        public ILocalRepository<LocalModels.LocalActivityAttachment> LocalActivityAttachment => LocalTable<LocalModels.LocalActivityAttachment>();
        public ILocalRepository<LocalModels.LocalDocument> LocalDocument => LocalTable<LocalModels.LocalDocument>();
        public ILocalRepository<LocalModels.LocalServiceRequestAttachment> LocalServiceRequestAttachment => LocalTable<LocalModels.LocalServiceRequestAttachment>();
        public ILocalRepository<LocalModels.LocalEntityFilter> LocalEntityFilter => LocalTable<LocalModels.LocalEntityFilter>();
    }
}
