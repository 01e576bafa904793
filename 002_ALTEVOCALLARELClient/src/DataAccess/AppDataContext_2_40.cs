/*
 * Gives the app one typed property per data table on top of AzureCloudServiceContext<AADAccount>.
 * Cloud-synced entities go through SyncTable<T>() and local-only entities go through
 * LocalTable<T>(). Both methods, like Table<T>(), resolve the matching repository from the DryIoc
 * container on every property read. Nothing is cached here, so each repository's lifetime follows
 * its container registration. Login, options, sync handling, the client factory and the local
 * store are passed straight to the base class.
 */
using System;
using WELDAVIK.DataModel.Confirmation.Confirmation.Isdm.Project;
using ALTEVO.CALLAREL.Client.Authentication;
using ALTEVO.CALLAREL.Client.Interfaces;
using WELDAVIK.DataModel.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Configuration.Configuration.Indm;
using WELDAVIK.DataModel.Old.V2_39.Activity.Activity.Isdm;
using WELDAVIK.DataModel.VacationRequest.VacationRequest.Isdm;
using WELDAVIK.DataModel.Old.V2_39.Time.Time.Isdm;
using WELDAVIK.DataModel.View;
using WELDAVIK.DataModel.ServiceRequest.ServiceRequest.Isdm;
using WELDAVIK.DataModel.Confirmation.Confirmation.Indm;
using WELDAVIK.DataModel.UserData.UserData.Indm;
using WELDAVIK.DataModel.Generic;
using DryIoc;
using ALTEVO.CALLAREL.Client.DataModelLocal;
using SignatureImage = ALTEVO.CALLAREL.Client.DataModelLocal.LocalSignatureImage;
using LocalSignature = ALTEVO.CALLAREL.Client.DataModelLocal.LocalSignature;

namespace ALTEVO.CALLAREL.Client.DataAccess
{
    /// <summary>
    /// The properties are expression-bodied, so reading IsdmTime twice calls
    /// Container.Resolve&lt;ISyncRepository&lt;IsdmTime&gt;&gt;() twice. Adding an entity needs
    /// both a property here and a repository registration in the container, because DryIoc throws
    /// on Resolve when no registration exists. Through the SignatureImage alias, the
    /// LocalSignatureImage property exposes
    /// ILocalRepository&lt;DataModelLocal.LocalSignatureImage&gt;.
    /// </summary>
    public class AppDataContext_2_40 : AzureCloudServiceContext<AADAccount>, IAppDataContext_2_40
    {
        /// <summary>
        /// Dependency Container
        /// </summary>
        protected IContainer Container { get; }

        #region Constructors

        /// <summary>
        /// Constructor where we initialize dependency container
        /// and initialize other dependencies
        /// </summary>
        /// <param name="container"></param>
        /// <param name="options"></param>
        /// <param name="loginProvider"></param>
        /// <param name="clientFactory"></param>
        /// <param name="localStorageDbProvider"></param>
        /// <param name="syncHandler"></param>
        public AppDataContext_2_40(
            IContainer container,
            ICloudServiceOptions options,
            ILoginProvider<AADAccount> loginProvider,
            Lazy<IMobileServiceClientFactory> clientFactory,
            ILocalStoreDbProvider localStorageDbProvider,
            ISyncHandler syncHandler)

            : base(options, loginProvider, syncHandler, clientFactory,
                  localStorageDbProvider)
        {
            // The base constructor receives the same dependencies, with syncHandler moved ahead of
            // clientFactory to match the base parameter order. The container is kept here because
            // SyncTable, Table and LocalTable all resolve through it. clientFactory is a Lazy, so
            // the factory itself is not created until its Value is read.
            Container = container;
        }

        #endregion

        #region Interface implementations

        /// <summary>
        /// Returns <see cref="ISyncRepository{T}"/> from dependency container
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public override ISyncRepository<T> SyncTable<T>() =>
            Container.Resolve<ISyncRepository<T>>();

        /// <summary>
        /// Returns <see cref="IRepository{T}"/> from dependency container
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public override IRepository<T> Table<T>() =>
            Container.Resolve<IRepository<T>>();

        /// <summary>
        /// Returns <see cref="ILocalRepository{T}"/> from dependency container
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public override ILocalRepository<T> LocalTable<T>() =>
            Container.Resolve<ILocalRepository<T>>();

        #endregion

        #region Azure cloud "Sync Entities"

        /// <summary>
        /// <see cref="IsdmConfigurationContact"/>
        /// </summary>
        public ISyncRepository<IsdmConfigurationContact> IsdmConfigurationContact =>
            SyncTable<IsdmConfigurationContact>();

        /// <summary>
        /// <see cref="IsdmConfigurationCurrency"/>
        /// </summary>
        public ISyncRepository<IsdmConfigurationCurrency> IsdmConfigurationCurrency =>
            SyncTable<IsdmConfigurationCurrency>();

        /// <summary>
        /// <see cref="IsdmConfigurationMaterial"/>
        /// </summary>
        public ISyncRepository<IsdmConfigurationMaterial> IsdmConfigurationMaterial =>
            SyncTable<IsdmConfigurationMaterial>();

        /// <summary>
        /// <see cref="IsdmConfigurationMaterialAllocation"/>
        /// </summary>
        public ISyncRepository<IsdmConfigurationMaterialAllocation>
            IsdmConfigurationMaterialAllocation =>
            SyncTable<IsdmConfigurationMaterialAllocation>();

        /// <summary>
        /// <see cref="IsdmConfigurationQuantityUnit"/>
        /// </summary>
        public ISyncRepository<IsdmConfigurationQuantityUnit> IsdmConfigurationQuantityUnit =>
            SyncTable<IsdmConfigurationQuantityUnit>();

        /// <summary>
        /// <see cref="IsdmConfigurationOperationType"/>
        /// </summary>
        public ISyncRepository<IsdmConfigurationOperationType> IsdmConfigurationOperationType =>
            SyncTable<IsdmConfigurationOperationType>();

        /// <summary>
        /// <see cref="IsdmConfigurationStatus"/>
        /// </summary>
        public ISyncRepository<IsdmConfigurationStatus> IsdmConfigurationStatus =>
            SyncTable<IsdmConfigurationStatus>();

        /// <summary>
        /// <see cref="IsdmConfigurationStatusValue"/>
        /// </summary>
        public ISyncRepository<IsdmConfigurationStatusValue> IsdmConfigurationStatusValue =>
            SyncTable<IsdmConfigurationStatusValue>();

        /// <summary>
        /// <see cref="IsdmConfigurationFileCategory"/>
        /// </summary>
        public ISyncRepository<IsdmConfigurationFileCategory> IsdmConfigurationFileCategory =>
            SyncTable<IsdmConfigurationFileCategory>();

        /// <summary>
        /// <see cref="IsdmConfigurationSystemContact"/>
        /// </summary>
        public ISyncRepository<IsdmConfigurationSystemContact> IsdmConfigurationSystemContact =>
            SyncTable<IsdmConfigurationSystemContact>();

        /// <summary>
        /// <see cref="IsdmConfigurationSystem"/>
        /// </summary>
        public ISyncRepository<IsdmConfigurationSystem> IsdmConfigurationSystem =>
            SyncTable<IsdmConfigurationSystem>();

        /// <summary>
        /// <see cref="IndmConfigurationAttachment"/>
        /// </summary>
        public ISyncRepository<IndmConfigurationAttachment> IndmConfigurationAttachment =>
            SyncTable<IndmConfigurationAttachment>();

        /// <summary>
        /// <see cref="IsdmConfigurationTimePauseReason"/>
        /// </summary>
        public ISyncRepository<IsdmConfigurationTimePauseReason> IsdmConfigurationTimePauseReason =>
            SyncTable<IsdmConfigurationTimePauseReason>();

        /// <summary>
        /// <see cref="IsdmConfigurationServiceCode"/>
        /// </summary>
        public ISyncRepository<IsdmConfigurationServiceCode> IsdmConfigurationServiceCode =>
            SyncTable<IsdmConfigurationServiceCode>();

        /// <summary>
        /// <see cref="IsdmConfigurationActivityCategory"/>
        /// </summary>
        public ISyncRepository<IsdmConfigurationActivityCategory> IsdmConfigurationActivityCategory =>
            SyncTable<IsdmConfigurationActivityCategory>();

        /// <summary>
        /// <see cref="IsdmConfigurationActivityTemplate"/>
        /// </summary>
        public ISyncRepository<IsdmConfigurationActivityTemplate> IsdmConfigurationActivityTemplate =>
            SyncTable<IsdmConfigurationActivityTemplate>();

        /// <summary>
        /// <see cref="IsdmConfigurationCostType"/>
        /// </summary>
        public ISyncRepository<IsdmConfigurationCostType> IsdmConfigurationCostType =>
            SyncTable<IsdmConfigurationCostType>();

        /// <summary>
        /// <see cref="IsdmConfigurationBillingType"/>
        /// </summary>
        public ISyncRepository<IsdmConfigurationBillingType> IsdmConfigurationBillingType =>
            SyncTable<IsdmConfigurationBillingType>();

        /// <summary>
        /// <see cref="IsdmConfirmationHeader"/>
        /// </summary>
        public ISyncRepository<IsdmConfirmationHeader> IsdmConfirmationHeader =>
            SyncTable<IsdmConfirmationHeader>();

        /// <summary>
        /// <see cref="IndmAttachment"/>
        /// </summary>
        public ISyncRepository<IndmAttachment> IndmAttachment =>
            SyncTable<IndmAttachment>();

        /// <summary>
        /// <see cref="GedmLocalStatusReference"/>
        /// </summary>
        public ISyncRepository<GedmLocalStatusReference> GedmLocalStatusReference =>
            SyncTable<GedmLocalStatusReference>();

        /// <summary>
        /// <see cref="IndmConfirmationCost"/>
        /// </summary>
        public ISyncRepository<IndmConfirmationCost> IndmConfirmationCost =>
            SyncTable<IndmConfirmationCost>();

        /// <summary>
        /// <see cref="IndmConfirmationObject"/>
        /// </summary>
        public ISyncRepository<IndmConfirmationObject> IndmConfirmationObject =>
            SyncTable<IndmConfirmationObject>();

        /// <summary>
        /// <see cref="IsdmConfirmationProjectOrder"/>
        /// </summary>
        public ISyncRepository<IsdmConfirmationProjectOrder> IsdmConfirmationProjectOrder =>
            SyncTable<IsdmConfirmationProjectOrder>();

        /// <summary>
        /// <see cref="IsdmConfirmationProjectOrderItem"/>
        /// </summary>
        public ISyncRepository<IsdmConfirmationProjectOrderItem> IsdmConfirmationProjectOrderItem =>
            SyncTable<IsdmConfirmationProjectOrderItem>();

        /// <summary>
        /// <see cref="IsdmConfirmationProjectResourceAllocation"/>
        /// </summary>
        public ISyncRepository<IsdmConfirmationProjectResourceAllocation> IsdmConfirmationProjectResourceAllocation =>
            SyncTable<IsdmConfirmationProjectResourceAllocation>();

        /// <summary>
        /// <see cref="IsdmConfirmationServiceOrder"/>
        /// </summary>
        public ISyncRepository<IsdmConfirmationServiceOrder> IsdmConfirmationServiceOrder =>
            SyncTable<IsdmConfirmationServiceOrder>();

        /// <summary>
        /// <see cref="IsdmConfirmationServiceOrderItem"/>
        /// </summary>
        public ISyncRepository<IsdmConfirmationServiceOrderItem> IsdmConfirmationServiceOrderItem =>
            SyncTable<IsdmConfirmationServiceOrderItem>();

        /// <summary>
        /// <see cref="IsdmConfirmationServiceResourceAllocation"/>
        /// </summary>
        public ISyncRepository<IsdmConfirmationServiceResourceAllocation> IsdmConfirmationServiceResourceAllocation =>
            SyncTable<IsdmConfirmationServiceResourceAllocation>();

        /// <summary>
        /// <see cref="IsdmConfigurationEmployeeResource"/>
        /// </summary>
        public ISyncRepository<IsdmConfigurationEmployeeResource> IsdmConfigurationEmployeeResource =>
            SyncTable<IsdmConfigurationEmployeeResource>();

        /// <summary>
        /// <see cref="IndmConfirmationMaterial"/>
        /// </summary>
        public ISyncRepository<IndmConfirmationMaterial> IndmConfirmationMaterial =>
            SyncTable<IndmConfirmationMaterial>();

        /// <summary>
        /// <see cref="IndmSignature"/>
        /// </summary>
        public ISyncRepository<IndmSignature> IndmSignature =>
            SyncTable<IndmSignature>();

        /// <summary>
        /// <see cref="IndmConfirmationChecklistItem"/>
        /// </summary>
        public ISyncRepository<IndmConfirmationChecklistItem> IndmConfirmationChecklistItem =>
            SyncTable<IndmConfirmationChecklistItem>();

        /// <summary>
        /// <see cref="IndmConfirmationChecklistPickList"/>
        /// </summary>
        public ISyncRepository<IndmConfirmationChecklistPickList> IndmConfirmationChecklistPickList =>
            SyncTable<IndmConfirmationChecklistPickList>();

        /// <summary>
        /// <see cref="IndmConfirmationServiceCodeItem"/>
        /// </summary>
        public ISyncRepository<IndmConfirmationServiceCodeItem> IndmConfirmationServiceCodeItem =>
            SyncTable<IndmConfirmationServiceCodeItem>();

        /// <summary>
        /// <see cref="IsdmServiceRequestHeader"/>
        /// </summary>
        public ISyncRepository<IsdmServiceRequestHeader> IsdmServiceRequestHeader =>
            SyncTable<IsdmServiceRequestHeader>();

        /// <summary>
        /// <see cref="IsdmServiceRequest"/>
        /// </summary>
        public ISyncRepository<IsdmServiceRequest> IsdmServiceRequest =>
            SyncTable<IsdmServiceRequest>();

        /// <summary>
        /// <see cref="IsdmServiceRequestItem"/>
        /// </summary>
        public ISyncRepository<IsdmServiceRequestItem> IsdmServiceRequestItem =>
            SyncTable<IsdmServiceRequestItem>();

        /// <summary>
        /// <see cref="IsdmServiceRequestAttachment"/>
        /// </summary>
        public ISyncRepository<IsdmServiceRequestAttachment> IsdmServiceRequestAttachment =>
            SyncTable<IsdmServiceRequestAttachment>();

        /// <summary>
        /// <see cref="IsdmTime"/>
        /// </summary>
        public ISyncRepository<IsdmTime> IsdmTime =>
            SyncTable<IsdmTime>();

        /// <summary>
        /// <see cref="IsdmTimeHeader"/>
        /// </summary>
        public ISyncRepository<IsdmTimeHeader> IsdmTimeHeader =>
            SyncTable<IsdmTimeHeader>();

        /// <summary>
        /// <see cref="IsdmConfigurationVacationType"/>
        /// </summary>
        public ISyncRepository<IsdmConfigurationVacationType> IsdmConfigurationVacationType =>
            SyncTable<IsdmConfigurationVacationType>();

        /// <summary>
        /// <see cref="IsdmVacationRequest"/>
        /// </summary>
        public ISyncRepository<IsdmVacationRequest> IsdmVacationRequest =>
            SyncTable<IsdmVacationRequest>();

        /// <summary>
        /// <see cref="IsdmVacationRequestHeader"/>
        /// </summary>
        public ISyncRepository<IsdmVacationRequestHeader> IsdmVacationRequestHeader =>
            SyncTable<IsdmVacationRequestHeader>();

        /// <summary>
        /// <see cref="IsdmActivity"/>
        /// </summary>
        public ISyncRepository<IsdmActivity> IsdmActivity =>
            SyncTable<IsdmActivity>();

        /// <summary>
        /// <see cref="IsdmActivityHeader"/>
        /// </summary>
        public ISyncRepository<IsdmActivityHeader> IsdmActivityHeader =>
            SyncTable<IsdmActivityHeader>();

        /// <summary>
        /// <see cref="IsdmActivityAttachment"/>
        /// </summary>
        public ISyncRepository<IsdmActivityAttachment> IsdmActivityAttachment =>
            SyncTable<IsdmActivityAttachment>();

        /// <summary>
        /// <see cref="UserCalendar"/>
        /// </summary>
        public ISyncRepository<UserCalendar> UserCalendar =>
            SyncTable<UserCalendar>();

        /// <summary>
        /// <see cref="CoworkerAttachmentView"/>
        /// </summary>
        public ISyncRepository<CoworkerAttachmentView> CoworkerAttachmentDataView =>
            SyncTable<CoworkerAttachmentView>();

        /// <summary>
        /// <see cref="CoworkerView"/>
        /// </summary>
        public ISyncRepository<CoworkerView> CoworkerDataView =>
            this.SyncTable<CoworkerView>();

        /// <summary>
        /// <see cref="MyTaskView"/>
        /// </summary>
        public ISyncRepository<MyTaskView> MyTaskDataView =>
            SyncTable<MyTaskView>();

        #endregion

        #region Local DB Sync Entities

        /// <summary>
        /// <see cref="LocalSignature"/>
        /// </summary>
        public ILocalRepository<LocalSignature> LocalSignature =>
            LocalTable<LocalSignature>();

        /// <summary>
        /// <see cref="SignatureImage"/>
        /// </summary>
        public ILocalRepository<SignatureImage> LocalSignatureImage =>
            LocalTable<SignatureImage>();

        /// <summary>
        /// <see cref="LocalServiceRequest"/>
        /// </summary>
        public ILocalRepository<LocalServiceRequest> LocalServiceRequest =>
            LocalTable<LocalServiceRequest>();

        /// <summary>
        /// <see cref="LocalServiceRequestItem"/>
        /// </summary>
        public ILocalRepository<LocalServiceRequestItem> LocalServiceRequestItem =>
            LocalTable<LocalServiceRequestItem>();

        /// <summary>
        /// <see cref="TabbedPageSetting"/>
        /// </summary>
        public ILocalRepository<TabbedPageSetting> TabbedPagesSetting =>
            LocalTable<TabbedPageSetting>();

        /// <summary>
        /// <see cref="MenuItemSetting"/>
        /// </summary>
        public ILocalRepository<MenuItemSetting> MenuItemSetting =>
            LocalTable<MenuItemSetting>();

        /// <summary>
        /// <see cref="SyncLog"/>
        /// </summary>
        public ILocalRepository<SyncLog> SyncLog =>
            LocalTable<SyncLog>();

        /// <summary>
        /// <see cref="LocalAttachment"/>
        /// </summary>
        public ILocalRepository<LocalAttachment> LocalAttachment =>
            LocalTable<LocalAttachment>();

        /// <summary>
        /// <see cref="LocalActivityAttachment"/>
        /// </summary>
        public ILocalRepository<LocalActivityAttachment> LocalActivityAttachment =>
            LocalTable<LocalActivityAttachment>();

        /// <summary>
        /// <see cref="LocalDocument"/>
        /// </summary>
        public ILocalRepository<LocalDocument> LocalDocument =>
            LocalTable<LocalDocument>();

        /// <summary>
        /// <see cref="LocalServiceRequestAttachment"/>
        /// </summary>
        public ILocalRepository<LocalServiceRequestAttachment> LocalServiceRequestAttachment =>
            LocalTable<LocalServiceRequestAttachment>();

        /// <summary>
        /// <see cref="LocalEntityFilter"/>
        /// </summary>
        public ILocalRepository<LocalEntityFilter> LocalEntityFilter =>
            LocalTable<LocalEntityFilter>();
        #endregion
    }
}
