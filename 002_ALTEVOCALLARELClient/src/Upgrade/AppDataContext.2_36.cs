/*
 * Exposes the app's data tables as repositories typed against the V2_36 data model classes, built
 * on an AzureCloudServiceContext that receives the login, sync, client factory and local store
 * services. The three generic accessors, SyncTable, Table and LocalTable, do not build
 * repositories themselves; each asks the DryIoc container passed to the constructor for the
 * matching repository interface. Each named property is a shortcut that calls one of these
 * accessors with its own entity type, so every get runs property, then accessor, then container
 * resolve. Nothing is cached here, so instance lifetime follows the container's registrations.
 */
using ALTEVO.CALLAREL.Client.Authentication;
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.Interfaces;
using WELDAVIK.DataModel.Old.V2_36.Configuration.Configuration.Indm;
using WELDAVIK.DataModel.Old.V2_36.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_36.Confirmation.Confirmation.Indm;
using WELDAVIK.DataModel.Old.V2_36.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_36.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Old.V2_36.Generic;
using WELDAVIK.DataModel.Old.V2_36.ServiceRequest.ServiceRequest.Isdm;
using WELDAVIK.DataModel.Old.V2_36.Configuration.Configuration;
using WELDAVIK.DataModel.Old.V2_36.Time.Time.Isdm;
using WELDAVIK.DataModel.Old.V2_36.Activity.Activity.Isdm;
using WELDAVIK.DataModel.Old.V2_36.VacationRequest.VacationRequest.Isdm;
using WELDAVIK.DataModel.UserData.UserData.Indm;
using WELDAVIK.DataModel.View;
using ALTEVO.CALLAREL.Client.DataModelLocal;
using DryIoc;

namespace ALTEVO.CALLAREL.Client.Upgrade
{
    /// <summary>
    /// Implements IAppDataContext_2_36 by sending the base class's table accessors to the
    /// container; of the base's members, only SyncTable, Table and LocalTable are overridden here.
    /// </summary>
    public class AppDataContext_2_36 : AzureCloudServiceContext<AADAccount>, IAppDataContext_2_36
    {
        /// <summary>
        /// Read by every accessor call for the lifetime of the context. It must hold a repository
        /// registration for each entity type used below, because lookup happens on each property
        /// access rather than at construction.
        /// </summary>
        protected IContainer Container { get; }

        /// <summary>
        /// The parameters arrive in one order but are passed to the base in another (options,
        /// loginProvider, syncHandler, clientFactory, localStorageDbProvider), so a change to
        /// either signature must keep this mapping by meaning, not by position. The client factory
        /// is handed on still wrapped in Lazy.
        /// </summary>
        public AppDataContext_2_36(IContainer container, ICloudServiceOptions options,
            ILoginProvider<AADAccount> loginProvider, System.Lazy<IMobileServiceClientFactory> clientFactory,
            ILocalStoreDbProvider localStorageDbProvider, ISyncHandler syncHandler) : base(options, loginProvider, syncHandler, clientFactory, localStorageDbProvider)
        {
            // Assigned only after the base constructor has finished, so the base constructor must
            // not call SyncTable, Table or LocalTable: those overrides would see a null Container
            // and fail.
            Container = container;
        }

        /// <summary>
        /// Resolves ISyncRepository&lt;T&gt; from the container. By default, DryIoc's Resolve
        /// throws for an unregistered type rather than returning null, so a missing registration
        /// surfaces on the first access of the matching property.
        /// </summary>
        public override ISyncRepository<T> SyncTable<T>()
        {
            return Container.Resolve<ISyncRepository<T>>();
        }

        /// <summary>
        /// Plain IRepository&lt;T&gt; variant of the same container lookup, for callers that ask by
        /// type through the generic method.
        /// </summary>
        public override IRepository<T> Table<T>()
        {
            return Container.Resolve<IRepository<T>>();
        }

        /// <summary>
        /// Container lookup for ILocalRepository&lt;T&gt;; the Local*, setting, log and filter
        /// properties at the end of the class all go through here.
        /// </summary>
        public override ILocalRepository<T> LocalTable<T>()
        {
            return Container.Resolve<ILocalRepository<T>>();
        }

        /// <summary>
        /// Each ISyncRepository property reruns SyncTable on every get. A caller that uses the same
        /// repository repeatedly can keep the returned reference. Whether two gets return the same
        /// object depends on the container's reuse setting for that registration.
        /// </summary>
        public ISyncRepository<IsdmConfigurationContact> IsdmConfigurationContact => SyncTable<IsdmConfigurationContact>();

        public ISyncRepository<IsdmConfigurationCurrency> IsdmConfigurationCurrency => SyncTable<IsdmConfigurationCurrency>();

        public ISyncRepository<IsdmConfigurationMaterial> IsdmConfigurationMaterial => SyncTable<IsdmConfigurationMaterial>();

        public ISyncRepository<IsdmConfigurationMaterialAllocation> IsdmConfigurationMaterialAllocation => SyncTable<IsdmConfigurationMaterialAllocation>();

        public ISyncRepository<IsdmConfigurationQuantityUnit> IsdmConfigurationQuantityUnit => SyncTable<IsdmConfigurationQuantityUnit>();

        public ISyncRepository<IsdmConfigurationOperationType> IsdmConfigurationOperationType => SyncTable<IsdmConfigurationOperationType>();

        public ISyncRepository<IsdmConfigurationStatus> IsdmConfigurationStatus => SyncTable<IsdmConfigurationStatus>();

        public ISyncRepository<IsdmConfigurationStatusValue> IsdmConfigurationStatusValue => SyncTable<IsdmConfigurationStatusValue>();

        public ISyncRepository<IsdmConfigurationFileCategory> IsdmConfigurationFileCategory => SyncTable<IsdmConfigurationFileCategory>();

        public ISyncRepository<IsdmConfigurationSystemContact> IsdmConfigurationSystemContact => SyncTable<IsdmConfigurationSystemContact>();

        public ISyncRepository<IsdmConfigurationSystem> IsdmConfigurationSystem => SyncTable<IsdmConfigurationSystem>();

        public ISyncRepository<IndmConfigurationAttachment> IndmConfigurationAttachment => SyncTable<IndmConfigurationAttachment>();

        public ISyncRepository<IsdmConfigurationTimePauseReason> IsdmConfigurationTimePauseReason => SyncTable<IsdmConfigurationTimePauseReason>();

        public ISyncRepository<IsdmConfigurationServiceCode> IsdmConfigurationServiceCode => SyncTable<IsdmConfigurationServiceCode>();

        public ISyncRepository<IsdmConfigurationActivityCategory> IsdmConfigurationActivityCategory => SyncTable<IsdmConfigurationActivityCategory>();

        public ISyncRepository<IsdmConfigurationActivityTemplate> IsdmConfigurationActivityTemplate => SyncTable<IsdmConfigurationActivityTemplate>();

        public ISyncRepository<IsdmConfigurationCostType> IsdmConfigurationCostType => SyncTable<IsdmConfigurationCostType>();

        /// <summary>
        /// The confirmation repositories start here: headers, costs, objects, project and service
        /// orders with their items and resource allocations, materials, signatures, checklists and
        /// service codes. Each still resolves independently, so no ordering between them is imposed
        /// by this class.
        /// </summary>
        public ISyncRepository<IsdmConfirmationHeader> IsdmConfirmationHeader => SyncTable<IsdmConfirmationHeader>();

        public ISyncRepository<IndmAttachment> IndmAttachment => SyncTable<IndmAttachment>();

        public ISyncRepository<GedmLocalReference> GedmLocalReference => SyncTable<GedmLocalReference>();

        public ISyncRepository<GedmLocalStatusReference> GedmLocalStatusReference => SyncTable<GedmLocalStatusReference>();

        public ISyncRepository<IndmConfirmationCost> IndmConfirmationCost => SyncTable<IndmConfirmationCost>();

        public ISyncRepository<IndmConfirmationObject> IndmConfirmationObject => SyncTable<IndmConfirmationObject>();

        public ISyncRepository<IsdmConfirmationProjectOrder> IsdmConfirmationProjectOrder => SyncTable<IsdmConfirmationProjectOrder>();

        public ISyncRepository<IsdmConfirmationProjectOrderItem> IsdmConfirmationProjectOrderItem => SyncTable<IsdmConfirmationProjectOrderItem>();

        public ISyncRepository<IsdmConfirmationProjectResourceAllocation> IsdmConfirmationProjectResourceAllocation => SyncTable<IsdmConfirmationProjectResourceAllocation>();

        public ISyncRepository<IsdmConfirmationServiceOrder> IsdmConfirmationServiceOrder => SyncTable<IsdmConfirmationServiceOrder>();

        public ISyncRepository<IsdmConfirmationServiceOrderItem> IsdmConfirmationServiceOrderItem => SyncTable<IsdmConfirmationServiceOrderItem>();

        public ISyncRepository<IsdmConfirmationServiceResourceAllocation> IsdmConfirmationServiceResourceAllocation => SyncTable<IsdmConfirmationServiceResourceAllocation>();

        public ISyncRepository<IsdmConfigurationEmployeeResource> IsdmConfigurationEmployeeResource => SyncTable<IsdmConfigurationEmployeeResource>();

        public ISyncRepository<IndmConfirmationMaterial> IndmConfirmationMaterial => SyncTable<IndmConfirmationMaterial>();

        public ISyncRepository<IndmSignature> IndmSignature => SyncTable<IndmSignature>();

        public ISyncRepository<IndmConfirmationChecklistItem> IndmConfirmationChecklistItem => SyncTable<IndmConfirmationChecklistItem>();

        public ISyncRepository<IndmConfirmationChecklistPickList> IndmConfirmationChecklistPickList => SyncTable<IndmConfirmationChecklistPickList>();

        public ISyncRepository<IndmConfirmationServiceCodeItem> IndmConfirmationServiceCodeItem => SyncTable<IndmConfirmationServiceCodeItem>();

        /// <summary>
        /// Service request, time, vacation request and activity tables follow the same pattern:
        /// each entity type needs its own ISyncRepository&lt;T&gt; registration, even where header
        /// and item types belong together.
        /// </summary>
        public ISyncRepository<IsdmServiceRequestHeader> IsdmServiceRequestHeader => SyncTable<IsdmServiceRequestHeader>();

        public ISyncRepository<IsdmServiceRequest> IsdmServiceRequest => SyncTable<IsdmServiceRequest>();

        public ISyncRepository<IsdmServiceRequestItem> IsdmServiceRequestItem => SyncTable<IsdmServiceRequestItem>();

        public ISyncRepository<IsdmServiceRequestAttachment> IsdmServiceRequestAttachment => SyncTable<IsdmServiceRequestAttachment>();

        public ISyncRepository<IsdmTime> IsdmTime => SyncTable<IsdmTime>();

        public ISyncRepository<IsdmTimeHeader> IsdmTimeHeader => SyncTable<IsdmTimeHeader>();

        public ISyncRepository<IsdmConfigurationVacationType> IsdmConfigurationVacationType => SyncTable<IsdmConfigurationVacationType>();

        public ISyncRepository<IsdmVacationRequest> IsdmVacationRequest => SyncTable<IsdmVacationRequest>();

        public ISyncRepository<IsdmVacationRequestHeader> IsdmVacationRequestHeader => SyncTable<IsdmVacationRequestHeader>();

        public ISyncRepository<IsdmActivity> IsdmActivity => SyncTable<IsdmActivity>();

        public ISyncRepository<IsdmActivityHeader> IsdmActivityHeader => SyncTable<IsdmActivityHeader>();

        public ISyncRepository<IsdmActivityAttachment> IsdmActivityAttachment => SyncTable<IsdmActivityAttachment>();

        public ISyncRepository<UserCalendar> UserCalendar => SyncTable<UserCalendar>();

        /// <summary>
        /// The three view repositories have property names ending in DataView, while their entity
        /// types end in View; code that looks them up by property must use the DataView names.
        /// </summary>
        public ISyncRepository<CoworkerAttachmentView> CoworkerAttachmentDataView => SyncTable<CoworkerAttachmentView>();

        public ISyncRepository<CoworkerView> CoworkerDataView => SyncTable<CoworkerView>();

        public ISyncRepository<MyTaskView> MyTaskDataView => SyncTable<MyTaskView>();

        /// <summary>
        /// From here on, the properties use LocalTable, so they are typed as ILocalRepository
        /// rather than ISyncRepository and offer only what that interface declares.
        /// </summary>
        public ILocalRepository<LocalSignature> LocalSignature => LocalTable<LocalSignature>();

        public ILocalRepository<LocalSignatureImage> LocalSignatureImage => LocalTable<LocalSignatureImage>();

        public ILocalRepository<LocalServiceRequest> LocalServiceRequest => LocalTable<LocalServiceRequest>();

        public ILocalRepository<LocalServiceRequestItem> LocalServiceRequestItem => LocalTable<LocalServiceRequestItem>();

        /// <summary>
        /// TabbedPagesSetting is plural while its entity type TabbedPageSetting is singular; the
        /// property name is the one callers reach.
        /// </summary>
        public ILocalRepository<TabbedPageSetting> TabbedPagesSetting => LocalTable<TabbedPageSetting>();
        public ILocalRepository<MenuItemSetting> MenuItemSetting => LocalTable<MenuItemSetting>();

        /// <summary>
        /// SyncLog is held in a local repository like the attachment, document and filter tables
        /// after it, even though its name refers to syncing.
        /// </summary>
        public ILocalRepository<SyncLog> SyncLog => LocalTable<SyncLog>();
        public ILocalRepository<LocalAttachment> LocalAttachment => LocalTable<LocalAttachment>();
        public ILocalRepository<LocalActivityAttachment> LocalActivityAttachment => LocalTable<LocalActivityAttachment>();
        public ILocalRepository<LocalDocument> LocalDocument => LocalTable<LocalDocument>();
        public ILocalRepository<LocalServiceRequestAttachment> LocalServiceRequestAttachment => LocalTable<LocalServiceRequestAttachment>();
        /// <summary>
        /// Adding another entity follows the same pattern: declare the property with LocalTable and
        /// register ILocalRepository&lt;T&gt; in the container, or the getter throws on first use.
        /// </summary>
        public ILocalRepository<LocalEntityFilter> LocalEntityFilter => LocalTable<LocalEntityFilter>();
    }
}
