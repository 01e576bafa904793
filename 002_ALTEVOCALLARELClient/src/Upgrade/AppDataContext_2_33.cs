/*
 * Exposes typed repository accessors for the 2.33 data model on top of the cloud service context.
 * The base class gets the options, login provider, sync handler, client factory and local store
 * provider. This class keeps only the DryIoc container and resolves a repository from it each time
 * an accessor is read. Synced entities come through SyncTable and device-only entities through
 * LocalTable. This class caches nothing, so whether two reads return the same repository depends
 * entirely on how the container registered it.
 */
using DryIoc;

using ALTEVO.CALLAREL.Client.Authentication;
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.DataModelLocal;
using ALTEVO.CALLAREL.Client.Interfaces;

using WELDAVIK.DataModel.Old.V2_33.Configuration.Configuration.Indm;
using WELDAVIK.DataModel.Old.V2_33.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_33.Confirmation.Confirmation.Indm;
using WELDAVIK.DataModel.Old.V2_33.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_33.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Old.V2_33.Time.Time.Isdm;
using WELDAVIK.DataModel.Old.V2_33.VacationRequest.VacationRequest.Isdm;
using WELDAVIK.DataModel.Old.V2_33.ServiceRequest.ServiceRequest.Isdm;
using WELDAVIK.DataModel.Old.V2_33.Activity.Activity.Isdm;
using WELDAVIK.DataModel.View;
using WELDAVIK.DataModel.UserData.UserData.Indm;
using WELDAVIK.DataModel.Old.V2_33.Generic;

namespace ALTEVO.CALLAREL.Client.Upgrade
{
    /// <summary>
    /// Data Context specialization
    /// </summary> 
    public class AppDataContext_2_33 : AzureCloudServiceContext<AADAccount>, IAppDataContext_2_33
    {
        #region Constructor
        /// <summary>
        /// The one piece of state this class adds. It is set only in the constructor and read by
        /// the three table methods, which every accessor property below goes through.
        /// </summary>
        protected IContainer Container { get; }

        /// <summary>
        /// Every argument except the container goes to the base constructor. Note that the base
        /// takes syncHandler before clientFactory, unlike this parameter list. Because the factory
        /// arrives wrapped in Lazy, this constructor does not create it.
        /// </summary>
        public AppDataContext_2_33(
            IContainer container,
            ICloudServiceOptions options,
            ILoginProvider<AADAccount> loginProvider,
            System.Lazy<IMobileServiceClientFactory> clientFactory,
            ILocalStoreDbProvider localStorageDbProvider,
            ISyncHandler syncHandler)
            : base(options, loginProvider, syncHandler, clientFactory, localStorageDbProvider)
        {
            // This runs only after the base constructor returns. A call to the overridden table
            // methods made before this point, such as one from the base constructor, would find
            // Container null and throw NullReferenceException.
            this.Container = container;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Replaces the base lookup with container resolution of the closed generic
        /// ISyncRepository&lt;T&gt;. With DryIoc's default unresolved policy, a type with no
        /// matching registration throws a ContainerException here instead of returning null. Every
        /// ISyncRepository property in this class funnels through this method.
        /// </summary>
        public override ISyncRepository<T> SyncTable<T>()
        {
            return this.Container.Resolve<ISyncRepository<T>>();
        }

        /// <summary>
        /// Same pattern for IRepository&lt;T&gt;. None of the properties in this class call it; it
        /// serves callers that ask the context for a plain table directly.
        /// </summary>
        public override IRepository<T> Table<T>()
        {
            return this.Container.Resolve<IRepository<T>>();
        }

        /// <summary>
        /// Resolves ILocalRepository&lt;T&gt;, which is a separate service type from
        /// ISyncRepository&lt;T&gt;. An entity therefore needs its own registration for each kind
        /// of repository it is requested as.
        /// </summary>
        public override ILocalRepository<T> LocalTable<T>()
        {
            return this.Container.Resolve<ILocalRepository<T>>();
        }
        #endregion

        #region IsdmConfiguration
        /// <summary>
        /// Each accessor is an expression-bodied getter, so every read calls SyncTable and asks the
        /// container again. A caller that uses one repository several times can keep it in a local
        /// variable to skip the repeated resolution. The property name matches the entity type name
        /// here, so the using directives decide which class is bound.
        /// </summary>
        public ISyncRepository<IsdmConfigurationContact> IsdmConfigurationContact => this.SyncTable<IsdmConfigurationContact>();

        public ISyncRepository<IsdmConfigurationCurrency> IsdmConfigurationCurrency => this.SyncTable<IsdmConfigurationCurrency>();

        public ISyncRepository<IsdmConfigurationMaterial> IsdmConfigurationMaterial => this.SyncTable<IsdmConfigurationMaterial>();

        public ISyncRepository<IsdmConfigurationMaterialAllocation> IsdmConfigurationMaterialAllocation => this.SyncTable<IsdmConfigurationMaterialAllocation>();

        public ISyncRepository<IsdmConfigurationQuantityUnit> IsdmConfigurationQuantityUnit => this.SyncTable<IsdmConfigurationQuantityUnit>();

        public ISyncRepository<IsdmConfigurationOperationType> IsdmConfigurationOperationType => this.SyncTable<IsdmConfigurationOperationType>();

        public ISyncRepository<IsdmConfigurationStatus> IsdmConfigurationStatus => this.SyncTable<IsdmConfigurationStatus>();

        public ISyncRepository<IsdmConfigurationStatusValue> IsdmConfigurationStatusValue => this.SyncTable<IsdmConfigurationStatusValue>();

        public ISyncRepository<IsdmConfigurationFileCategory> IsdmConfigurationFileCategory => this.SyncTable<IsdmConfigurationFileCategory>();

        public ISyncRepository<IsdmConfigurationSystemContact> IsdmConfigurationSystemContact => this.SyncTable<IsdmConfigurationSystemContact>();

        public ISyncRepository<IsdmConfigurationSystem> IsdmConfigurationSystem => this.SyncTable<IsdmConfigurationSystem>();
        #endregion

        #region IndmConfiguration 
        /// <summary>
        /// This region holds Isdm types as well as Indm ones. All of them are resolved the same
        /// way, so the grouping has no effect on behaviour.
        /// </summary>
        public ISyncRepository<IndmConfigurationAttachment> IndmConfigurationAttachment => this.SyncTable<IndmConfigurationAttachment>();

        public ISyncRepository<IsdmConfigurationTimePauseReason> IsdmConfigurationTimePauseReason => this.SyncTable<IsdmConfigurationTimePauseReason>();

        public ISyncRepository<IsdmConfigurationServiceCode> IsdmConfigurationServiceCode => this.SyncTable<IsdmConfigurationServiceCode>();

        public ISyncRepository<IsdmConfigurationActivityCategory> IsdmConfigurationActivityCategory => this.SyncTable<IsdmConfigurationActivityCategory>();

        public ISyncRepository<IsdmConfigurationActivityTemplate> IsdmConfigurationActivityTemplate => this.SyncTable<IsdmConfigurationActivityTemplate>();

        public ISyncRepository<IsdmConfigurationCostType> IsdmConfigurationCostType => this.SyncTable<IsdmConfigurationCostType>();
        #endregion

        #region IsdmConfirmationProject
        /// <summary>
        /// IsdmConfirmationHeader and IndmAttachment sit on adjacent lines without a blank between
        /// them, but they are independent accessors like the rest.
        /// </summary>
        public ISyncRepository<IsdmConfirmationHeader> IsdmConfirmationHeader => this.SyncTable<IsdmConfirmationHeader>();
        public ISyncRepository<IndmAttachment> IndmAttachment => this.SyncTable<IndmAttachment>();

        /// <summary>
        /// GedmLocalReference and GedmLocalStatusReference come from the V2_33 Generic namespace.
        /// Despite the Local prefix, they are exposed as synced repositories, not through
        /// LocalTable.
        /// </summary>
        public ISyncRepository<GedmLocalReference> GedmLocalReference => this.SyncTable<GedmLocalReference>();

        public ISyncRepository<GedmLocalStatusReference> GedmLocalStatusReference => this.SyncTable<GedmLocalStatusReference>();

        public ISyncRepository<IndmConfirmationCost> IndmConfirmationCost => this.SyncTable<IndmConfirmationCost>();

        public ISyncRepository<IndmConfirmationObject> IndmConfirmationObject => this.SyncTable<IndmConfirmationObject>();

        public ISyncRepository<IsdmConfirmationProjectOrder> IsdmConfirmationProjectOrder => this.SyncTable<IsdmConfirmationProjectOrder>();

        public ISyncRepository<IsdmConfirmationProjectOrderItem> IsdmConfirmationProjectOrderItem => this.SyncTable<IsdmConfirmationProjectOrderItem>();

        public ISyncRepository<IsdmConfirmationProjectResourceAllocation> IsdmConfirmationProjectResourceAllocation => this.SyncTable<IsdmConfirmationProjectResourceAllocation>();
        #endregion

        #region IsdmConfirmationService

        public ISyncRepository<IsdmConfirmationServiceOrder> IsdmConfirmationServiceOrder => this.SyncTable<IsdmConfirmationServiceOrder>();

        public ISyncRepository<IsdmConfirmationServiceOrderItem> IsdmConfirmationServiceOrderItem => this.SyncTable<IsdmConfirmationServiceOrderItem>();

        public ISyncRepository<IsdmConfirmationServiceResourceAllocation> IsdmConfirmationServiceResourceAllocation => this.SyncTable<IsdmConfirmationServiceResourceAllocation>();

        /// <summary>
        /// A configuration entity listed among the service confirmation accessors. It resolves
        /// exactly like the other configuration repositories.
        /// </summary>
        public ISyncRepository<IsdmConfigurationEmployeeResource> IsdmConfigurationEmployeeResource => this.SyncTable<IsdmConfigurationEmployeeResource>();

        #endregion

        #region IndmConfirmation

        public ISyncRepository<IndmConfirmationMaterial> IndmConfirmationMaterial => this.SyncTable<IndmConfirmationMaterial>();

        public ISyncRepository<IndmSignature> IndmSignature => this.SyncTable<IndmSignature>();

        public ISyncRepository<IndmConfirmationChecklistItem> IndmConfirmationChecklistItem => this.SyncTable<IndmConfirmationChecklistItem>();

        public ISyncRepository<IndmConfirmationChecklistPickList> IndmConfirmationChecklistPickList => this.SyncTable<IndmConfirmationChecklistPickList>();

        public ISyncRepository<IndmConfirmationServiceCodeItem> IndmConfirmationServiceCodeItem => this.SyncTable<IndmConfirmationServiceCodeItem>();
        #endregion

        #region IsdmServiceRequest
        /// <summary>
        /// Header, request, item and attachment each get their own sync repository. The context
        /// does not link them, so any relationship between them is handled by whoever reads them.
        /// </summary>
        public ISyncRepository<IsdmServiceRequestHeader> IsdmServiceRequestHeader => this.SyncTable<IsdmServiceRequestHeader>();

        public ISyncRepository<IsdmServiceRequest> IsdmServiceRequest => this.SyncTable<IsdmServiceRequest>();

        public ISyncRepository<IsdmServiceRequestItem> IsdmServiceRequestItem => this.SyncTable<IsdmServiceRequestItem>();

        public ISyncRepository<IsdmServiceRequestAttachment> IsdmServiceRequestAttachment => this.SyncTable<IsdmServiceRequestAttachment>();

        #endregion

        #region IsdmTime
        public ISyncRepository<IsdmTime> IsdmTime => this.SyncTable<IsdmTime>();

        public ISyncRepository<IsdmTimeHeader> IsdmTimeHeader => this.SyncTable<IsdmTimeHeader>();

        #endregion

        #region Vacation
        public ISyncRepository<IsdmConfigurationVacationType> IsdmConfigurationVacationType => this.SyncTable<IsdmConfigurationVacationType>();

        public ISyncRepository<IsdmVacationRequest> IsdmVacationRequest => this.SyncTable<IsdmVacationRequest>();

        public ISyncRepository<IsdmVacationRequestHeader> IsdmVacationRequestHeader => this.SyncTable<IsdmVacationRequestHeader>();

        #endregion

        #region IsdmActivity
        public ISyncRepository<IsdmActivity> IsdmActivity => this.SyncTable<IsdmActivity>();

        public ISyncRepository<IsdmActivityHeader> IsdmActivityHeader => this.SyncTable<IsdmActivityHeader>();

        public ISyncRepository<IsdmActivityAttachment> IsdmActivityAttachment => this.SyncTable<IsdmActivityAttachment>();

        #endregion

        #region UserData
        /// <summary>
        /// UserCalendar is imported from the UserData namespace rather than an Old.V2_33 namespace,
        /// so this accessor may bind to a class outside the 2.33 model.
        /// </summary>
        public ISyncRepository<UserCalendar> UserCalendar => this.SyncTable<UserCalendar>();
        #endregion

        #region View
        /// <summary>
        /// The property names here differ from the type names. CoworkerAttachmentDataView resolves
        /// ISyncRepository&lt;CoworkerAttachmentView&gt;, and CoworkerDataView resolves
        /// ISyncRepository&lt;CoworkerView&gt;. Both types come from the View namespace, not from a
        /// 2.33 one.
        /// </summary>
        public ISyncRepository<CoworkerAttachmentView> CoworkerAttachmentDataView => this.SyncTable<CoworkerAttachmentView>();

        public ISyncRepository<CoworkerView> CoworkerDataView => this.SyncTable<CoworkerView>();

        #endregion

        #region LocalData
        /// <summary>
        /// From here on, every accessor goes through LocalTable. A missing ILocalRepository
        /// registration fails on first read even when the synced repositories all resolve.
        /// </summary>
        public ILocalRepository<LocalSignature> LocalSignature => this.LocalTable<LocalSignature>();

        public ILocalRepository<LocalSignatureImage> LocalSignatureImage => this.LocalTable<LocalSignatureImage>();

        public ILocalRepository<LocalServiceRequest> LocalServiceRequest => this.LocalTable<LocalServiceRequest>();

        public ILocalRepository<LocalServiceRequestItem> LocalServiceRequestItem => this.LocalTable<LocalServiceRequestItem>();

        /// <summary>
        /// The property name is plural, TabbedPagesSetting, while the entity type is
        /// TabbedPageSetting, so a search by one name will not find the other.
        /// </summary>
        public ILocalRepository<TabbedPageSetting> TabbedPagesSetting => this.LocalTable<TabbedPageSetting>();

        /// <summary>
        /// The sync log is a local-only table, reached the same way as the other local repositories
        /// through LocalTable.
        /// </summary>
        public ILocalRepository<SyncLog> SyncLog => this.LocalTable<SyncLog>();

        public ILocalRepository<LocalAttachment> LocalAttachment => this.LocalTable<LocalAttachment>();

        public ILocalRepository<LocalActivityAttachment> LocalActivityAttachment => this.LocalTable<LocalActivityAttachment>();

        public ILocalRepository<LocalDocument> LocalDocument => this.LocalTable<LocalDocument>();

        public ILocalRepository<LocalServiceRequestAttachment> LocalServiceRequestAttachment => this.LocalTable<LocalServiceRequestAttachment>();  

        /// <summary>
        /// This is the last accessor. Adding an entity means adding a property here, calling
        /// SyncTable or LocalTable as fits, and registering the matching repository type in the
        /// container.
        /// </summary>
        public ILocalRepository<LocalEntityFilter> LocalEntityFilter => this.LocalTable<LocalEntityFilter>();

        #endregion
    }
}
