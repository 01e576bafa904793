/*
 * Implements the app's data context by delegating every repository lookup to a DryIoc container.
 * The base context receives the cloud options, the AAD login provider, the sync handler, a lazily
 * created mobile client factory and the local store provider. The three overridden generic
 * factories resolve the repository interface for a given entity type. The typed properties below
 * call the sync or local factory, which puts all table access behind container registrations. No
 * repository is cached here: each property read resolves again, so what comes back and how long it
 * lives depend only on how the container registered that interface.
 */
using System;
using DryIoc;
using Microsoft.WindowsAzure.MobileServices;
using Newtonsoft.Json.Linq;
using ALTEVO.CALLAREL.Client.Authentication;
using ALTEVO.CALLAREL.Client.Interfaces;
using WELDAVIK.DataModel;
using WELDAVIK.DataModel.Configuration.Configuration;
using WELDAVIK.DataModel.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Configuration.Configuration.Indm;
using WELDAVIK.DataModel.Confirmation.Confirmation;
using WELDAVIK.DataModel.Confirmation.Confirmation.Isdm;
using WELDAVIK.DataModel.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Confirmation.Confirmation.Indm;
using WELDAVIK.DataModel.Generic;
using WELDAVIK.DataModel.ServiceRequest.ServiceRequest;
using WELDAVIK.DataModel.ServiceRequest.ServiceRequest.Isdm;
using WELDAVIK.DataModel.VacationRequest.VacationRequest;
using WELDAVIK.DataModel.VacationRequest.VacationRequest.Isdm;
using WELDAVIK.DataModel.UserData.UserData;
using WELDAVIK.DataModel.UserData.UserData.Indm;
using WELDAVIK.DataModel.View;
using ALTEVO.CALLAREL.Client.DataModelLocal;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.Logging;
using WELDAVIK.DataModel.Old.V2_39.Activity.Activity.Isdm;
using WELDAVIK.DataModel.Old.V2_39.Activity.Activity;
using WELDAVIK.DataModel.Old.V2_39.Time.Time.Isdm;
using WELDAVIK.DataModel.Old.V2_39.Time.Time;

namespace ALTEVO.CALLAREL.Client.DataAccess
{
    /// <summary>
    /// Combines the Azure cloud service context base, typed to AADAccount, with the
    /// IAppDataContext_2_39 surface of named tables.
    /// </summary>
    public class AppDataContext_2_39 : AzureCloudServiceContext<AADAccount>, IAppDataContext_2_39
    {
        /// <summary>
        /// Set once in the constructor and never replaced, so every lookup made through this
        /// context uses the same container.
        /// </summary>
        protected IContainer Container { get; }

        /// <summary>
        /// The base call takes the arguments in a different order from this signature, with
        /// syncHandler moved before clientFactory, so a change to either parameter list must keep
        /// that mapping. The factory stays wrapped in Lazy, so it is only built when something
        /// reads its Value.
        /// </summary>
        public AppDataContext_2_39(IContainer container,
                                   ICloudServiceOptions options,
                                   ILoginProvider<AADAccount> loginProvider,
                                   Lazy<IMobileServiceClientFactory> clientFactory,
                                   ILocalStoreDbProvider localStorageDbProvider,
                                   ISyncHandler syncHandler)
            : base(options,
                   loginProvider,
                   syncHandler,
                   clientFactory,
                   localStorageDbProvider)
        {
            // Stored after the base constructor has run, so any code in the base constructor that
            // calls the overridden table factories would see a null container.
            Container = container;
        }

        /// <summary>
        /// Resolves the sync repository for T on every call. With DryIoc's default unresolved
        /// policy, a type that has no registration makes Resolve throw rather than return null, so
        /// each entity exposed below needs a matching registration.
        /// </summary>
        public override ISyncRepository<T> SyncTable<T>()
        {
            return Container.Resolve<ISyncRepository<T>>();
        }

        /// <summary>
        /// Kept to satisfy the base contract. None of the named properties in this class goes
        /// through it; all of them use the sync or local variant instead.
        /// </summary>
        public override IRepository<T> Table<T>()
        {
            return Container.Resolve<IRepository<T>>();
        }

        /// <summary>
        /// Resolves the local repository for T in the same way. The properties built on it cover
        /// types such as signatures, settings and the sync log, which are reached only through
        /// ILocalRepository.
        /// </summary>
        public override ILocalRepository<T> LocalTable<T>()
        {
            return Container.Resolve<ILocalRepository<T>>();
        }

        /// <summary>
        /// Each getter from here on resolves again on every read, so a caller that makes several
        /// calls in one operation can keep the returned reference rather than read the property
        /// repeatedly.
        /// </summary>
        public ISyncRepository<IsdmConfigurationContact> IsdmConfigurationContact
        {
            get { return SyncTable<IsdmConfigurationContact>(); }
        }
        public ISyncRepository<IsdmConfigurationCurrency> IsdmConfigurationCurrency
        {
            get { return SyncTable<IsdmConfigurationCurrency>(); }
        }
        public ISyncRepository<IsdmConfigurationMaterial> IsdmConfigurationMaterial
        {
            get { return SyncTable<IsdmConfigurationMaterial>(); }
        }
        public ISyncRepository<IsdmConfigurationMaterialAllocation> IsdmConfigurationMaterialAllocation
        {
            get { return SyncTable<IsdmConfigurationMaterialAllocation>(); }
        }
        public ISyncRepository<IsdmConfigurationQuantityUnit> IsdmConfigurationQuantityUnit
        {
            get { return SyncTable<IsdmConfigurationQuantityUnit>(); }
        }
        public ISyncRepository<IsdmConfigurationOperationType> IsdmConfigurationOperationType
        {
            get { return SyncTable<IsdmConfigurationOperationType>(); }
        }
        public ISyncRepository<IsdmConfigurationStatus> IsdmConfigurationStatus
        {
            get { return SyncTable<IsdmConfigurationStatus>(); }
        }
        public ISyncRepository<IsdmConfigurationStatusValue> IsdmConfigurationStatusValue
        {
            get { return SyncTable<IsdmConfigurationStatusValue>(); }
        }
        public ISyncRepository<IsdmConfigurationFileCategory> IsdmConfigurationFileCategory
        {
            get { return SyncTable<IsdmConfigurationFileCategory>(); }
        }
        public ISyncRepository<IsdmConfigurationSystemContact> IsdmConfigurationSystemContact
        {
            get { return SyncTable<IsdmConfigurationSystemContact>(); }
        }
        public ISyncRepository<IsdmConfigurationSystem> IsdmConfigurationSystem
        {
            get { return SyncTable<IsdmConfigurationSystem>(); }
        }
        /// <summary>
        /// An Indm type listed among the Isdm configuration tables. It still goes through the same
        /// sync repository resolution as the tables around it.
        /// </summary>
        public ISyncRepository<IndmConfigurationAttachment> IndmConfigurationAttachment
        {
            get { return SyncTable<IndmConfigurationAttachment>(); }
        }
        public ISyncRepository<IsdmConfigurationTimePauseReason> IsdmConfigurationTimePauseReason
        {
            get { return SyncTable<IsdmConfigurationTimePauseReason>(); }
        }

        public ISyncRepository<IsdmConfigurationServiceCode> IsdmConfigurationServiceCode
        {
            get { return SyncTable<IsdmConfigurationServiceCode>(); }
        }
        public ISyncRepository<IsdmConfigurationActivityCategory> IsdmConfigurationActivityCategory
        {
            get { return SyncTable<IsdmConfigurationActivityCategory>(); }
        }
        public ISyncRepository<IsdmConfigurationActivityTemplate> IsdmConfigurationActivityTemplate
        {
            get { return SyncTable<IsdmConfigurationActivityTemplate>(); }
        }
        public ISyncRepository<IsdmConfigurationCostType> IsdmConfigurationCostType
        {
            get { return SyncTable<IsdmConfigurationCostType>(); }
        }
        public ISyncRepository<IsdmConfigurationBillingType> IsdmConfigurationBillingType
        {
            get { return SyncTable<IsdmConfigurationBillingType>(); }
        }
        /// <summary>
        /// This property starts the confirmation tables: headers, attachments, costs, objects,
        /// project and service orders, their items and resource allocations, employee resources,
        /// materials, signatures, checklist entries and service code items.
        /// </summary>
        public ISyncRepository<IsdmConfirmationHeader> IsdmConfirmationHeader
        {
            get { return SyncTable<IsdmConfirmationHeader>(); }
        }
        public ISyncRepository<IndmAttachment> IndmAttachment
        {
            get { return SyncTable<IndmAttachment>(); }
        }
        /// <summary>
        /// The type lives in the imported Generic namespace rather than in a confirmation
        /// namespace, but it is exposed and synced like the other confirmation tables.
        /// </summary>
        public ISyncRepository<GedmLocalStatusReference> GedmLocalStatusReference
        {
            get { return SyncTable<GedmLocalStatusReference>(); }
        }
        public ISyncRepository<IndmConfirmationCost> IndmConfirmationCost
        {
            get { return SyncTable<IndmConfirmationCost>(); }
        }
        public ISyncRepository<IndmConfirmationObject> IndmConfirmationObject
        {
            get { return SyncTable<IndmConfirmationObject>(); }
        }
        public ISyncRepository<IsdmConfirmationProjectOrder> IsdmConfirmationProjectOrder
        {
            get { return SyncTable<IsdmConfirmationProjectOrder>(); }
        }
        public ISyncRepository<IsdmConfirmationProjectOrderItem> IsdmConfirmationProjectOrderItem
        {
            get { return SyncTable<IsdmConfirmationProjectOrderItem>(); }
        }
        public ISyncRepository<IsdmConfirmationProjectResourceAllocation> IsdmConfirmationProjectResourceAllocation
        {
            get { return SyncTable<IsdmConfirmationProjectResourceAllocation>(); }
        }
        public ISyncRepository<IsdmConfirmationServiceOrder> IsdmConfirmationServiceOrder
        {
            get { return SyncTable<IsdmConfirmationServiceOrder>(); }
        }
        public ISyncRepository<IsdmConfirmationServiceOrderItem> IsdmConfirmationServiceOrderItem
        {
            get { return SyncTable<IsdmConfirmationServiceOrderItem>(); }
        }
        public ISyncRepository<IsdmConfirmationServiceResourceAllocation> IsdmConfirmationServiceResourceAllocation
        {
            get { return SyncTable<IsdmConfirmationServiceResourceAllocation>(); }
        }
        public ISyncRepository<IsdmConfigurationEmployeeResource> IsdmConfigurationEmployeeResource
        {
            get { return SyncTable<IsdmConfigurationEmployeeResource>(); }
        }
        public ISyncRepository<IndmConfirmationMaterial> IndmConfirmationMaterial
        {
            get { return SyncTable<IndmConfirmationMaterial>(); }
        }
        public ISyncRepository<IndmSignature> IndmSignature
        {
            get { return SyncTable<IndmSignature>(); }
        }
        public ISyncRepository<IndmConfirmationChecklistItem> IndmConfirmationChecklistItem
        {
            get { return SyncTable<IndmConfirmationChecklistItem>(); }
        }
        public ISyncRepository<IndmConfirmationChecklistPickList> IndmConfirmationChecklistPickList
        {
            get { return SyncTable<IndmConfirmationChecklistPickList>(); }
        }
        public ISyncRepository<IndmConfirmationServiceCodeItem> IndmConfirmationServiceCodeItem
        {
            get { return SyncTable<IndmConfirmationServiceCodeItem>(); }
        }
        /// <summary>
        /// This property starts the service request tables: header, request, item and attachment.
        /// All four are resolved as sync repositories.
        /// </summary>
        public ISyncRepository<IsdmServiceRequestHeader> IsdmServiceRequestHeader
        {
            get { return SyncTable<IsdmServiceRequestHeader>(); }
        }
        public ISyncRepository<IsdmServiceRequest> IsdmServiceRequest
        {
            get { return SyncTable<IsdmServiceRequest>(); }
        }
        public ISyncRepository<IsdmServiceRequestItem> IsdmServiceRequestItem
        {
            get { return SyncTable<IsdmServiceRequestItem>(); }
        }
        public ISyncRepository<IsdmServiceRequestAttachment> IsdmServiceRequestAttachment
        {
            get { return SyncTable<IsdmServiceRequestAttachment>(); }
        }
        /// <summary>
        /// IsdmTime and IsdmTimeHeader come from the imported Old.V2_39 Time namespaces. A
        /// registration for a same-named type in another namespace does not satisfy this resolve.
        /// </summary>
        public ISyncRepository<IsdmTime> IsdmTime
        {
            get { return SyncTable<IsdmTime>(); }
        }
        public ISyncRepository<IsdmTimeHeader> IsdmTimeHeader
        {
            get { return SyncTable<IsdmTimeHeader>(); }
        }
        /// <summary>
        /// The vacation type is a configuration table but is grouped here with the vacation request
        /// and header types it belongs with.
        /// </summary>
        public ISyncRepository<IsdmConfigurationVacationType> IsdmConfigurationVacationType
        {
            get { return SyncTable<IsdmConfigurationVacationType>(); }
        }
        public ISyncRepository<IsdmVacationRequest> IsdmVacationRequest
        {
            get { return SyncTable<IsdmVacationRequest>(); }
        }
        public ISyncRepository<IsdmVacationRequestHeader> IsdmVacationRequestHeader
        {
            get { return SyncTable<IsdmVacationRequestHeader>(); }
        }
        /// <summary>
        /// The activity header, activity and attachment types also come from the Old.V2_39
        /// namespaces, so their registrations must use those exact types.
        /// </summary>
        public ISyncRepository<IsdmActivity> IsdmActivity
        {
            get { return SyncTable<IsdmActivity>(); }
        }
        public ISyncRepository<IsdmActivityHeader> IsdmActivityHeader
        {
            get { return SyncTable<IsdmActivityHeader>(); }
        }
        public ISyncRepository<IsdmActivityAttachment> IsdmActivityAttachment
        {
            get { return SyncTable<IsdmActivityAttachment>(); }
        }
        /// <summary>
        /// The calendar and the three view types below are resolved as sync repositories like the
        /// entity tables. The view property names end in DataView even though the type names do
        /// not, so a search by type name will not find the property.
        /// </summary>
        public ISyncRepository<UserCalendar> UserCalendar
        {
            get { return SyncTable<UserCalendar>(); }
        }
        public ISyncRepository<CoworkerAttachmentView> CoworkerAttachmentDataView
        {
            get { return SyncTable<CoworkerAttachmentView>(); }
        }
        public ISyncRepository<CoworkerView> CoworkerDataView
        {
            get { return SyncTable<CoworkerView>(); }
        }
        public ISyncRepository<MyTaskView> MyTaskDataView
        {
            get { return SyncTable<MyTaskView>(); }
        }

        /// <summary>
        /// From here to the end every property uses LocalTable, so these types are reached only
        /// through ILocalRepository and never through the sync repositories above.
        /// </summary>
        public ILocalRepository<LocalSignature> LocalSignature
        {
            get { return LocalTable<LocalSignature>(); }
        }

        public ILocalRepository<LocalSignatureImage> LocalSignatureImage
        {
            get { return LocalTable<LocalSignatureImage>(); }
        }

        public ILocalRepository<LocalServiceRequest> LocalServiceRequest
        {
            get { return LocalTable<LocalServiceRequest>(); }
        }

        public ILocalRepository<LocalServiceRequestItem> LocalServiceRequestItem
        {
            get { return LocalTable<LocalServiceRequestItem>(); }
        }
        /// <summary>
        /// The property name is plural while the entity type is singular. Callers bind to the
        /// property name as it stands here.
        /// </summary>
        public ILocalRepository<TabbedPageSetting> TabbedPagesSetting
        {
            get { return LocalTable<TabbedPageSetting>(); }
        }
        public ILocalRepository<MenuItemSetting> MenuItemSetting
        {
            get { return LocalTable<MenuItemSetting>(); }
        }

        /// <summary>
        /// The sync log is kept in a local table, which means its entries are read from the local
        /// repository rather than from the synced tables.
        /// </summary>
        public ILocalRepository<SyncLog> SyncLog
        {
            get { return LocalTable<SyncLog>(); }
        }

        /// <summary>
        /// Local attachments sit alongside the synced IndmAttachment and IsdmActivityAttachment
        /// tables. Each is a distinct type with its own resolve.
        /// </summary>
        public ILocalRepository<LocalAttachment> LocalAttachment
        {
            get { return LocalTable<LocalAttachment>(); }
        }

        public ILocalRepository<LocalActivityAttachment> LocalActivityAttachment
        {
            get { return LocalTable<LocalActivityAttachment>(); }
        }


        /// <summary>
        /// Local document storage is reached only through the local repository; no sync repository
        /// for documents appears in this context.
        /// </summary>
        public ILocalRepository<LocalDocument> LocalDocument
        {
            get { return LocalTable<LocalDocument>(); }
        }

        public ILocalRepository<LocalServiceRequestAttachment> LocalServiceRequestAttachment
        {
            get { return LocalTable<LocalServiceRequestAttachment>(); }
        }

        /// <summary>
        /// The last local table. As with every property in this class, a missing container
        /// registration for this type causes a failure only when the property is first read, not
        /// when the context is constructed.
        /// </summary>
        public ILocalRepository<LocalEntityFilter> LocalEntityFilter
        {
            get { return LocalTable<LocalEntityFilter>(); }
        }
    }
}
