/*
 * Exposes one typed repository per data model by resolving it from a DryIoc container, on top of
 * an Azure cloud service context that is tied to AAD accounts. The constructor hands options,
 * login, sync handling, the client factory and the local store provider to the base class, and
 * keeps only the container for itself. The three overridden factory methods route every repository
 * request to the container, so how a repository is built and shared is decided by registrations
 * made elsewhere. The named properties are thin wrappers over those factories: most give sync
 * repositories for configuration, confirmation, service request, time, vacation, activity,
 * calendar and view models, and the rest give local-only repositories for signatures, drafts, UI
 * settings, the sync log, attachments, documents and filters.
 */
using ALTEVO.CALLAREL.Client.Authentication;
using ALTEVO.CALLAREL.Client.DataModelLocal;
using ALTEVO.CALLAREL.Client.Interfaces;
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
using DryIoc;
using System;
using ClassConfigurationIsdmConfigurationCostType = WELDAVIK.DataModel.Configuration.Configuration.Isdm.IsdmConfigurationCostType;

namespace ALTEVO.CALLAREL.Client.DataAccess
{
    /// <summary>
    /// Implements IAppDataContext_2_38, so the property names and their repository types here must
    /// match that interface exactly, even where a name differs from its model type.
    /// </summary>
    public class AppDataContext_2_38 : AzureCloudServiceContext<AADAccount>, IAppDataContext_2_38
    {
        /// <summary>
        /// Read on every property access, because no repository is cached in this class.
        /// </summary>
        protected IContainer Container { get; }

        /// <summary>
        /// The arguments reach the base constructor in a different order than they arrive here:
        /// syncHandler moves ahead of clientFactory. The client factory comes in as Lazy, so the
        /// factory object is built only when its Value is first read.
        /// </summary>
        public AppDataContext_2_38(
            IContainer container,
            ICloudServiceOptions options,
            ILoginProvider<AADAccount> loginProvider,            
            Lazy<IMobileServiceClientFactory> clientFactory,
            ILocalStoreDbProvider localStorageDbProvider,
            ISyncHandler syncHandler) : base(options, loginProvider, syncHandler, clientFactory, localStorageDbProvider)
        {
            // This runs only after the base constructor has finished. If any of the three
            // overrides were called during base construction, it would find Container still null.
            Container = container;            
        }

        /// <summary>
        /// Resolves ISyncRepository&lt;T&gt; from the container. With DryIoc's default Resolve, a
        /// type that has no registration throws instead of returning null.
        /// </summary>
        public override ISyncRepository<T> SyncTable<T>() => Container.Resolve<ISyncRepository<T>>();

        /// <summary>
        /// Follows the same resolve pattern for plain IRepository&lt;T&gt;; none of the named
        /// properties below go through it.
        /// </summary>
        public override IRepository<T> Table<T>() => Container.Resolve<IRepository<T>>();

        /// <summary>
        /// Resolves ILocalRepository&lt;T&gt;. The local repositories below depend on a
        /// registration for each of their model types.
        /// </summary>
        public override ILocalRepository<T> LocalTable<T>() => Container.Resolve<ILocalRepository<T>>();

        #region data context instance methods

        //static number tables    (with sync tables)------------------------------------------------------------------------------------
        public ISyncRepository<IsdmConfigurationContact> IsdmConfigurationContact => SyncTable<IsdmConfigurationContact>();

        /// <summary>
        /// Each getter resolves again on every read. Reading a property twice gives the same object
        /// only if the container registered that repository type for reuse.
        /// </summary>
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

        /// <summary>
        /// The model type goes through the alias declared in the usings, which ties it to the Isdm
        /// configuration namespace, while the property keeps the plain name.
        /// </summary>
        public ISyncRepository<ClassConfigurationIsdmConfigurationCostType> IsdmConfigurationCostType => SyncTable<ClassConfigurationIsdmConfigurationCostType>();

        public ISyncRepository<IsdmConfirmationHeader> IsdmConfirmationHeader => SyncTable<IsdmConfirmationHeader>();

        public ISyncRepository<IndmAttachment> IndmAttachment => SyncTable<IndmAttachment>();

        /// <summary>
        /// Despite the Local in its type name, this model is served by a sync repository, not a
        /// local one.
        /// </summary>
        public ISyncRepository<GedmLocalStatusReference> GedmLocalStatusReference => SyncTable<GedmLocalStatusReference>();

        public ISyncRepository<IndmConfirmationCost> IndmConfirmationCost => SyncTable<IndmConfirmationCost>();

        public ISyncRepository<IndmConfirmationObject> IndmConfirmationObject => SyncTable<IndmConfirmationObject>();
        
        public ISyncRepository<IsdmConfirmationProjectOrder> IsdmConfirmationProjectOrder => SyncTable<IsdmConfirmationProjectOrder>();

        public ISyncRepository<IsdmConfirmationProjectOrderItem> IsdmConfirmationProjectOrderItem => SyncTable<IsdmConfirmationProjectOrderItem>();

        public ISyncRepository<IsdmConfirmationProjectResourceAllocation> IsdmConfirmationProjectResourceAllocation => SyncTable<IsdmConfirmationProjectResourceAllocation>();

        public ISyncRepository<IsdmConfirmationServiceOrder> IsdmConfirmationServiceOrder => SyncTable<IsdmConfirmationServiceOrder>();

        public ISyncRepository<IsdmConfirmationServiceOrderItem> IsdmConfirmationServiceOrderItem => SyncTable<IsdmConfirmationServiceOrderItem>();

        /// <summary>
        /// Like the project allocation property above, this one pairs with its order and item
        /// properties; each is resolved separately, with nothing linking them here.
        /// </summary>
        public ISyncRepository<IsdmConfirmationServiceResourceAllocation> IsdmConfirmationServiceResourceAllocation => SyncTable<IsdmConfirmationServiceResourceAllocation>();

        public ISyncRepository<IsdmConfigurationEmployeeResource> IsdmConfigurationEmployeeResource => SyncTable<IsdmConfigurationEmployeeResource>();

        public ISyncRepository<IndmConfirmationMaterial> IndmConfirmationMaterial => SyncTable<IndmConfirmationMaterial>();

        public ISyncRepository<IndmSignature> IndmSignature => SyncTable<IndmSignature>();

        public ISyncRepository<IndmConfirmationChecklistItem> IndmConfirmationChecklistItem => SyncTable<IndmConfirmationChecklistItem>();

        public ISyncRepository<IndmConfirmationChecklistPickList> IndmConfirmationChecklistPickList => SyncTable<IndmConfirmationChecklistPickList>();

        public ISyncRepository<IndmConfirmationServiceCodeItem> IndmConfirmationServiceCodeItem => SyncTable<IndmConfirmationServiceCodeItem>();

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

        /// <summary>
        /// The calendar model comes from the user data namespace but is still synced like the
        /// configuration tables.
        /// </summary>
        public ISyncRepository<UserCalendar> UserCalendar => SyncTable<UserCalendar>();

        /// <summary>
        /// The property name adds Data to the view type's name, so CoworkerAttachmentDataView
        /// returns the repository for CoworkerAttachmentView.
        /// </summary>
        public ISyncRepository<CoworkerAttachmentView> CoworkerAttachmentDataView => SyncTable<CoworkerAttachmentView>();

        public ISyncRepository<CoworkerView> CoworkerDataView => SyncTable<CoworkerView>();

        public ISyncRepository<MyTaskView> MyTaskDataView => SyncTable<MyTaskView>();

        /// <summary>
        /// From here on, the properties use LocalTable and return ILocalRepository instances rather
        /// than sync repositories.
        /// </summary>
        public ILocalRepository<LocalSignature> LocalSignature => LocalTable<LocalSignature>();

        public ILocalRepository<LocalSignatureImage> LocalSignatureImage => LocalTable<LocalSignatureImage>();

        /// <summary>
        /// Local service request drafts have their own models, separate from the synced
        /// IsdmServiceRequest types above.
        /// </summary>
        public ILocalRepository<LocalServiceRequest> LocalServiceRequest => LocalTable<LocalServiceRequest>();

        public ILocalRepository<LocalServiceRequestItem> LocalServiceRequestItem => LocalTable<LocalServiceRequestItem>();

        // UserData local tables

        public ILocalRepository<TabbedPageSetting> TabbedPagesSetting => LocalTable<TabbedPageSetting>();

        /// <summary>
        /// Stores menu settings locally, next to the tabbed page settings above.
        /// </summary>
        public ILocalRepository<MenuItemSetting> MenuItemSetting => LocalTable<MenuItemSetting>();
        //ISync Local Tables
        public ILocalRepository<SyncLog> SyncLog => LocalTable<SyncLog>();

        /// <summary>
        /// The general local attachment table sits beside the activity and service request
        /// attachment tables below, each with its own model type.
        /// </summary>
        public ILocalRepository<LocalAttachment> LocalAttachment => LocalTable<LocalAttachment>();

        public ILocalRepository<LocalActivityAttachment> LocalActivityAttachment => LocalTable<LocalActivityAttachment>();

        public ILocalRepository<LocalDocument> LocalDocument => LocalTable<LocalDocument>();

        public ILocalRepository<LocalServiceRequestAttachment> LocalServiceRequestAttachment => LocalTable<LocalServiceRequestAttachment>();
        /// <summary>
        /// The last local repository is resolved the same way, so adding a table means adding a
        /// property here, a matching interface member and a container registration.
        /// </summary>
        public ILocalRepository<LocalEntityFilter> LocalEntityFilter => LocalTable<LocalEntityFilter>();

        #endregion data context instance methods
    }
}
