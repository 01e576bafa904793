/*
 * Gives callers one typed repository property per entity type, drawn from the V2_32 data model
 * namespaces, the UserData and View namespaces, and a set of local-only types, without building
 * any repository itself. The overrides of SyncTable, Table and LocalTable pass every lookup to
 * Container.Resolve, and each property is a single call to SyncTable or LocalTable for its type.
 * The constructor hands the options, login provider, sync handler, client factory and local store
 * provider to the base context and keeps only the DryIoc container.
 */
using System;
using ALTEVO.CALLAREL.Client.Authentication;
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.DataModelLocal;
using ALTEVO.CALLAREL.Client.Interfaces;
using WELDAVIK.DataModel.Old.V2_32.Activity.Activity.Isdm;
using WELDAVIK.DataModel.Old.V2_32.Configuration.Configuration.Indm;
using WELDAVIK.DataModel.Old.V2_32.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_32.Confirmation.Confirmation.Indm;
using WELDAVIK.DataModel.Old.V2_32.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_32.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Old.V2_32.Generic;
using WELDAVIK.DataModel.Old.V2_32.ServiceRequest.ServiceRequest.Isdm;
using WELDAVIK.DataModel.Old.V2_32.Time.Time.Isdm;
using WELDAVIK.DataModel.Old.V2_32.VacationRequest.VacationRequest.Isdm;
using WELDAVIK.DataModel.UserData.UserData.Indm;
using WELDAVIK.DataModel.View;
using DryIoc;

namespace ALTEVO.CALLAREL.Client.Upgrade
{
    public class AppDataContext_2_32 : AzureCloudServiceContext<AADAccount>, IAppDataContext_2_32
    {
        /// <summary>
        /// This is the only place repositories come from. It is set once in the constructor and has
        /// no setter, so the resolving container cannot be swapped afterwards.
        /// </summary>
        protected IContainer Container { get; }
        /// <summary>
        /// The base receives syncHandler before clientFactory, which is a different order from this
        /// constructor's own parameter list. The factory stays wrapped in Lazy, so it is created
        /// only when something reads Value, not when this context is built.
        /// </summary>
        public AppDataContext_2_32(IContainer container, ICloudServiceOptions options, ILoginProvider<AADAccount> loginProvider, Lazy<IMobileServiceClientFactory> clientFactory,
            ILocalStoreDbProvider localStorageDbProvider, ISyncHandler syncHandler) : base(options, loginProvider, syncHandler, clientFactory, localStorageDbProvider)
        {
            // This runs only after the base constructor has returned, so Container is still null
            // while the base is being built. None of the overrides below may be reached before
            // this point.
            Container = container;
        }

        /// <summary>
        /// Every call goes back to the container. With DryIoc's default behaviour, an unregistered
        /// ISyncRepository&lt;T&gt; makes Resolve throw rather than return null.
        /// </summary>
        public override ISyncRepository<T> SyncTable<T>() => Container.Resolve<ISyncRepository<T>>();

        /// <summary>
        /// None of the properties in this class go through Table. It serves only direct calls to
        /// it.
        /// </summary>
        public override IRepository<T> Table<T>() => Container.Resolve<IRepository<T>>();

        /// <summary>
        /// Local-only repositories use the same container lookup and fail the same way when their
        /// type is not registered.
        /// </summary>
        public override ILocalRepository<T> LocalTable<T>() => Container.Resolve<ILocalRepository<T>>();

        /// <summary>
        /// Each read of a property performs a fresh Resolve. For example, reading
        /// IsdmConfigurationContact twice makes two Resolve calls. Whether both return the same
        /// object depends on the container registration's reuse setting, not on this class.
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
        /// This is the only type in the configuration group taken from the Indm namespace rather
        /// than Isdm. It resolves the same way as the others.
        /// </summary>
        public ISyncRepository<IndmConfigurationAttachment> IndmConfigurationAttachment => SyncTable<IndmConfigurationAttachment>();

        public ISyncRepository<IsdmConfigurationTimePauseReason> IsdmConfigurationTimePauseReason => SyncTable<IsdmConfigurationTimePauseReason>();

        public ISyncRepository<IsdmConfigurationServiceCode> IsdmConfigurationServiceCode => SyncTable<IsdmConfigurationServiceCode>();

        public ISyncRepository<IsdmConfigurationActivityCategory> IsdmConfigurationActivityCategory => SyncTable<IsdmConfigurationActivityCategory>();

        public ISyncRepository<IsdmConfigurationActivityTemplate> IsdmConfigurationActivityTemplate => SyncTable<IsdmConfigurationActivityTemplate>();
        
        public ISyncRepository<IsdmConfigurationCostType> IsdmConfigurationCostType => SyncTable<IsdmConfigurationCostType>();


        /// <summary>
        /// The confirmation group mixes Isdm header and order types with Indm detail types and the
        /// generic Gedm reference types. All of them are sync repositories.
        /// </summary>
        public ISyncRepository<IsdmConfirmationHeader> IsdmConfirmationHeader => SyncTable<IsdmConfirmationHeader>();
        public ISyncRepository<IndmAttachment> IndmAttachment => SyncTable<IndmAttachment>();
        /// <summary>
        /// GedmLocalReference and GedmLocalStatusReference come from the Generic namespace, yet
        /// they are still resolved as sync repositories, not local ones.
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
        /// <summary>
        /// This configuration type is listed among the confirmation properties. Position has no
        /// effect, since every property resolves independently.
        /// </summary>
        public ISyncRepository<IsdmConfigurationEmployeeResource> IsdmConfigurationEmployeeResource => SyncTable<IsdmConfigurationEmployeeResource>();
        public ISyncRepository<IndmConfirmationMaterial> IndmConfirmationMaterial => SyncTable<IndmConfirmationMaterial>();
        public ISyncRepository<IndmSignature> IndmSignature => SyncTable<IndmSignature>();
        public ISyncRepository<IndmConfirmationChecklistItem> IndmConfirmationChecklistItem => SyncTable<IndmConfirmationChecklistItem>();
        public ISyncRepository<IndmConfirmationChecklistPickList> IndmConfirmationChecklistPickList => SyncTable<IndmConfirmationChecklistPickList>();
        public ISyncRepository<IndmConfirmationServiceCodeItem> IndmConfirmationServiceCodeItem => SyncTable<IndmConfirmationServiceCodeItem>();

        /// <summary>
        /// The service request types have local counterparts further down (LocalServiceRequest,
        /// LocalServiceRequestItem, LocalServiceRequestAttachment). Those are separate repository
        /// types, so the two sides are resolved separately.
        /// </summary>
        public ISyncRepository<IsdmServiceRequestHeader> IsdmServiceRequestHeader => SyncTable<IsdmServiceRequestHeader>();
        public ISyncRepository<IsdmServiceRequest> IsdmServiceRequest => SyncTable<IsdmServiceRequest>();
        public ISyncRepository<IsdmServiceRequestItem> IsdmServiceRequestItem => SyncTable<IsdmServiceRequestItem>();
        public ISyncRepository<IsdmServiceRequestAttachment> IsdmServiceRequestAttachment => SyncTable<IsdmServiceRequestAttachment>();

        /// <summary>
        /// The time, vacation request and activity groups each pair a detail type with a header
        /// type. For vacation, the configuration type IsdmConfigurationVacationType is also
        /// included.
        /// </summary>
        public ISyncRepository<IsdmTime> IsdmTime => SyncTable<IsdmTime>();

        public ISyncRepository<IsdmTimeHeader> IsdmTimeHeader => SyncTable<IsdmTimeHeader>();

        public ISyncRepository<IsdmConfigurationVacationType> IsdmConfigurationVacationType => SyncTable<IsdmConfigurationVacationType>();

        public ISyncRepository<IsdmVacationRequest> IsdmVacationRequest => SyncTable<IsdmVacationRequest>();
        public ISyncRepository<IsdmVacationRequestHeader> IsdmVacationRequestHeader => SyncTable<IsdmVacationRequestHeader>();

        public ISyncRepository<IsdmActivity> IsdmActivity => SyncTable<IsdmActivity>();
        public ISyncRepository<IsdmActivityHeader> IsdmActivityHeader => SyncTable<IsdmActivityHeader>();
        public ISyncRepository<IsdmActivityAttachment> IsdmActivityAttachment => SyncTable<IsdmActivityAttachment>();

        /// <summary>
        /// UserCalendar comes from the UserData namespace and the two coworker types from the View
        /// namespace. The property names CoworkerAttachmentDataView and CoworkerDataView differ
        /// from their type names, so search by type when tracing usage.
        /// </summary>
        public ISyncRepository<UserCalendar> UserCalendar => SyncTable<UserCalendar>();
        public ISyncRepository<CoworkerAttachmentView> CoworkerAttachmentDataView => SyncTable<CoworkerAttachmentView>();
        public ISyncRepository<CoworkerView> CoworkerDataView => SyncTable<CoworkerView>();
        /// <summary>
        /// From here to the end, every property uses LocalTable and returns ILocalRepository. These
        /// types have no sync repository in this context.
        /// </summary>
        public ILocalRepository<LocalSignature> LocalSignature => LocalTable<LocalSignature>();
        public ILocalRepository<LocalSignatureImage> LocalSignatureImage => LocalTable<LocalSignatureImage>();
        public ILocalRepository<LocalServiceRequest> LocalServiceRequest => LocalTable<LocalServiceRequest>();
        public ILocalRepository<LocalServiceRequestItem> LocalServiceRequestItem => LocalTable<LocalServiceRequestItem>();
        /// <summary>
        /// The property name is plural while its type, TabbedPageSetting, is singular. Renaming
        /// either one means updating the interface member as well.
        /// </summary>
        public ILocalRepository<TabbedPageSetting> TabbedPagesSetting => LocalTable<TabbedPageSetting>();
        public ILocalRepository<SyncLog> SyncLog => LocalTable<SyncLog>();
        public ILocalRepository<LocalAttachment> LocalAttachment => LocalTable<LocalAttachment>();
        public ILocalRepository<LocalActivityAttachment> LocalActivityAttachment => LocalTable<LocalActivityAttachment>();
        public ILocalRepository<LocalDocument> LocalDocument => LocalTable<LocalDocument>();

        /// <summary>
        /// This property and LocalEntityFilter finish the local group. Any new entity added here
        /// also needs a matching registration in the container, or reading the property will throw.
        /// </summary>
        public ILocalRepository<LocalServiceRequestAttachment> LocalServiceRequestAttachment => LocalTable<LocalServiceRequestAttachment>();
        public ILocalRepository<LocalEntityFilter> LocalEntityFilter => LocalTable<LocalEntityFilter>();
    }
}
