/*
 * Exposes a data context whose repositories all come from the DryIoc container passed in at
 * construction. The three generic factory methods, SyncTable, Table and LocalTable, each resolve a
 * repository interface for the requested entity type. The typed properties are thin
 * expression-bodied wrappers over SyncTable or LocalTable. Connection options, login, sync
 * handling, the mobile service client factory and the local store provider are all passed straight
 * to the AzureCloudServiceContext base. The sync-backed entity types come from the V2_31 data
 * model namespaces plus user data and view types, while the local-only types come from the local
 * data model.
 */
using ALTEVO.CALLAREL.Client.Authentication;
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.DataModelLocal;
using WELDAVIK.DataModel.Old.V2_31.Activity.Activity.Isdm;
using WELDAVIK.DataModel.Old.V2_31.Confirmation.Confirmation.Indm;
using WELDAVIK.DataModel.Old.V2_31.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_31.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Old.V2_31.Configuration.Configuration.Indm;
using WELDAVIK.DataModel.Old.V2_31.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_31.Generic;
using WELDAVIK.DataModel.Old.V2_31.ServiceRequest.ServiceRequest.Isdm;
using WELDAVIK.DataModel.Old.V2_31.Time.Time.Isdm;
using WELDAVIK.DataModel.Old.V2_31.VacationRequest.VacationRequest.Isdm;
using WELDAVIK.DataModel.UserData.UserData.Indm;
using WELDAVIK.DataModel.View;
using Microsoft.WindowsAzure.MobileServices.Sync;
using System;
using DryIoc;
using ALTEVO.CALLAREL.Client.Interfaces;
using Microsoft.WindowsAzure.MobileServices;

namespace ALTEVO.CALLAREL.Client.Upgrade
{
    /// <summary>
    /// Inherits cloud connection and sync plumbing from AzureCloudServiceContext for an AADAccount
    /// login and fulfils IAppDataContext_2_31 through the properties below, none of which hold
    /// state of their own.
    /// </summary>
    public class AppDataContext_2_31 : AzureCloudServiceContext<AADAccount>, IAppDataContext_2_31
    {
        /// <summary>
        /// Set once in the constructor and read by all three repository factory methods. It is the
        /// only source of repositories in this class, so every entity type used below must be
        /// registered there under the matching repository interface.
        /// </summary>
        protected IContainer Container { get; }

        /// <summary>
        /// Only the container is kept here; the other arguments go unchanged to the base
        /// constructor, which takes syncHandler before clientFactory, an order different from this
        /// signature. The client factory arrives as a Lazy, and this constructor does not read its
        /// Value.
        /// </summary>
        public AppDataContext_2_31(IContainer container, ICloudServiceOptions options, ILoginProvider<AADAccount> loginProvider, Lazy<IMobileServiceClientFactory> clientFactory, ILocalStoreDbProvider localStorageDbProvider, ISyncHandler syncHandler)
            : base(options, loginProvider, syncHandler, clientFactory, localStorageDbProvider)
        {
            Container = container;
        }

        /// <summary>
        /// Resolves ISyncRepository&lt;T&gt; from the container on every call, with no caching in
        /// this class. DryIoc's Resolve throws by default when no registration exists, so an
        /// unregistered entity type fails at property access rather than at construction. Whether
        /// repeated calls return one shared instance depends on the registration's reuse setting.
        /// </summary>
        public override ISyncRepository<T> SyncTable<T>()
        {
            return this.Container.Resolve<ISyncRepository<T>>();
        }

        /// <summary>
        /// Same resolve pattern for plain IRepository&lt;T&gt;; no property in this class calls it.
        /// </summary>
        public override IRepository<T> Table<T>()
        {
            return this.Container.Resolve<IRepository<T>>();
        }

        /// <summary>
        /// Resolves ILocalRepository&lt;T&gt;, the interface returned by every property in the
        /// Local region.
        /// </summary>
        public override ILocalRepository<T> LocalTable<T>()
        {
            return this.Container.Resolve<ILocalRepository<T>>();
        }

        #region Old V2_31

        /// <summary>
        /// Each property here runs SyncTable again on every read; for example, reading
        /// IsdmConfigurationContact twice performs two Resolve calls, so callers that keep the
        /// returned repository avoid repeated lookups. Property names match their entity type
        /// names, except for the two view properties at the end of this region.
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
        /// <summary>
        /// Indm-prefixed and Isdm-prefixed types share the same sync path; the prefix only reflects
        /// the namespace the type is taken from, not how its repository is obtained.
        /// </summary>
        public ISyncRepository<IndmConfigurationAttachment> IndmConfigurationAttachment => SyncTable<IndmConfigurationAttachment>();
        public ISyncRepository<IsdmConfigurationTimePauseReason> IsdmConfigurationTimePauseReason => SyncTable<IsdmConfigurationTimePauseReason>();
        public ISyncRepository<IsdmConfigurationServiceCode> IsdmConfigurationServiceCode => SyncTable<IsdmConfigurationServiceCode>();
        public ISyncRepository<IsdmConfigurationActivityCategory> IsdmConfigurationActivityCategory => SyncTable<IsdmConfigurationActivityCategory>();
        public ISyncRepository<IsdmConfigurationActivityTemplate> IsdmConfigurationActivityTemplate => SyncTable<IsdmConfigurationActivityTemplate>();
        public ISyncRepository<IsdmConfigurationCostType> IsdmConfigurationCostType => SyncTable<IsdmConfigurationCostType>();
        public ISyncRepository<IsdmConfirmationHeader> IsdmConfirmationHeader => SyncTable<IsdmConfirmationHeader>();
        public ISyncRepository<IndmAttachment> IndmAttachment => SyncTable<IndmAttachment>();
        /// <summary>
        /// GedmLocalReference and GedmLocalStatusReference come from the Generic namespace and are
        /// served as sync repositories, not through LocalTable, despite the word Local in their
        /// names.
        /// </summary>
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
        /// UserCalendar comes from the UserData namespace rather than a V2_31 one, but sits in this
        /// region and goes through the same SyncTable call.
        /// </summary>
        public ISyncRepository<UserCalendar> UserCalendar => SyncTable<UserCalendar>();
        /// <summary>
        /// The two view types are exposed under names ending in DataView instead of their type
        /// names, so a search for CoworkerView as a property name will not find them.
        /// </summary>
        public ISyncRepository<CoworkerAttachmentView> CoworkerAttachmentDataView => SyncTable<CoworkerAttachmentView>();
        public ISyncRepository<CoworkerView> CoworkerDataView => SyncTable<CoworkerView>();

        #endregion

        #region Local

        /// <summary>
        /// Every property in this region goes through LocalTable instead of SyncTable and yields an
        /// ILocalRepository. Moving a type between regions changes the repository interface callers
        /// receive, and the container then needs a registration for that interface.
        /// </summary>
        public ILocalRepository<LocalSignature> LocalSignature => LocalTable<LocalSignature>();
        public ILocalRepository<LocalSignatureImage> LocalSignatureImage => LocalTable<LocalSignatureImage>();
        public ILocalRepository<LocalServiceRequest> LocalServiceRequest => LocalTable<LocalServiceRequest>();
        public ILocalRepository<LocalServiceRequestItem> LocalServiceRequestItem => LocalTable<LocalServiceRequestItem>();
        /// <summary>
        /// The property name is the plural TabbedPagesSetting while the entity type is
        /// TabbedPageSetting.
        /// </summary>
        public ILocalRepository<TabbedPageSetting> TabbedPagesSetting => LocalTable<TabbedPageSetting>();
        public ILocalRepository<SyncLog> SyncLog => LocalTable<SyncLog>();

        public ILocalRepository<LocalAttachment> LocalAttachment => LocalTable<LocalAttachment>();

        public ILocalRepository<LocalActivityAttachment> LocalActivityAttachment => LocalTable<LocalActivityAttachment>();

        public ILocalRepository<LocalDocument> LocalDocument => LocalTable<LocalDocument>();

        public ILocalRepository<LocalServiceRequestAttachment> LocalServiceRequestAttachment => LocalTable<LocalServiceRequestAttachment>();


        /// <summary>
        /// Like the other local properties, this resolves again on every read, so its cost and
        /// instance identity follow the container registration.
        /// </summary>
        public ILocalRepository<LocalEntityFilter> LocalEntityFilter => LocalTable<LocalEntityFilter>();

        #endregion
    }
}
