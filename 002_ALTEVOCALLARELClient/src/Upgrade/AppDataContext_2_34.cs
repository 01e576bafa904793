/*
 * Supplies a data context for the 2_34 data model in which every table accessor is resolved from a
 * DryIoc container instead of being built by the base cloud service context. The constructor hands
 * login, options, sync handling, client factory and local store access to the base class and keeps
 * only the container for itself. Each named property calls SyncTable or LocalTable on every read,
 * so whether callers get a fresh repository or a shared one depends entirely on how the container
 * registers each generic repository type. Properties fall into two groups: repositories typed as
 * ISyncRepository and repositories typed as ILocalRepository.
 */
using System;
using ALTEVO.CALLAREL.Client.Authentication;
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.DataModelLocal;
using ALTEVO.CALLAREL.Client.Interfaces;
using WELDAVIK.DataModel.Old.V2_34.Activity.Activity.Isdm;
using WELDAVIK.DataModel.Old.V2_34.Confirmation.Confirmation.Indm;
using WELDAVIK.DataModel.Old.V2_34.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_34.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Old.V2_34.Configuration.Configuration.Indm;
using WELDAVIK.DataModel.Old.V2_34.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_34.Generic;
using WELDAVIK.DataModel.Old.V2_34.ServiceRequest.ServiceRequest.Isdm;
using WELDAVIK.DataModel.Old.V2_34.Time.Time.Isdm;
using WELDAVIK.DataModel.Old.V2_34.VacationRequest.VacationRequest.Isdm;
using WELDAVIK.DataModel.UserData.UserData.Indm;
using WELDAVIK.DataModel.View;
using DryIoc;

namespace ALTEVO.CALLAREL.Client.Upgrade
{
	/// <summary>
	/// Fills IAppDataContext_2_34 with one property per entity type, all resolved through the three
	/// overridden table methods below.
	/// </summary>
	public class AppDataContext_2_34 : AzureCloudServiceContext<AADAccount>, IAppDataContext_2_34
	{
		/// <summary>
		/// Assigned only in the constructor and read by all three table methods; a null container
		/// is not rejected here, so the first table access would then throw.
		/// </summary>
		protected IContainer Container { get; }
		/// <summary>
		/// The base call passes syncHandler ahead of clientFactory, an order that differs from this
		/// parameter list. clientFactory stays wrapped in Lazy, so the factory is created only when
		/// its Value is first read.
		/// </summary>
		public AppDataContext_2_34(IContainer container, ICloudServiceOptions options, ILoginProvider<AADAccount> loginProvider, Lazy<IMobileServiceClientFactory> clientFactory, ILocalStoreDbProvider localStorageDbProvider, ISyncHandler syncHandler) : base(options, loginProvider, syncHandler, clientFactory, localStorageDbProvider)
		{
			Container = container;
		}

		/// <summary>
		/// Resolves ISyncRepository of T from the container on each call; by default DryIoc throws
		/// if no registration exists for that closed generic type.
		/// </summary>
		public override ISyncRepository<T> SyncTable<T>()
		{
			return Container.Resolve<ISyncRepository<T>>();
		}

		/// <summary>
		/// Same container lookup for IRepository of T; none of the properties in this class call
		/// it.
		/// </summary>
		public override IRepository<T> Table<T>()
		{
			return Container.Resolve<IRepository<T>>();
		}

		/// <summary>
		/// Same container lookup for ILocalRepository of T, which backs the Local, setting and log
		/// properties at the end of the class.
		/// </summary>
		public override ILocalRepository<T> LocalTable<T>()
		{
			return Container.Resolve<ILocalRepository<T>>();
		}

		/// <summary>
		/// Each property is an expression body, so every read resolves again. With a transient
		/// registration, two reads of IsdmConfigurationContact give two different objects, and
		/// state kept on one is not seen through the other.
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
		/// The Indm types here and below are mixed in with the Isdm ones and go through the same
		/// SyncTable path; the prefix does not change how they are resolved.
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
		/// These two use SyncTable like the surrounding properties, so despite the Local in their
		/// type names they are exposed as synced repositories, not through LocalTable.
		/// </summary>
		public ISyncRepository<GedmLocalReference> GedmLocalReference => SyncTable<GedmLocalReference>();
		public ISyncRepository<GedmLocalStatusReference> GedmLocalStatusReference => SyncTable<GedmLocalStatusReference>();

        /// <summary>
        /// Confirmation repositories, covering headers, costs, objects, materials, signatures,
        /// checklist items and service code items for both project and service orders.
        /// </summary>
        public ISyncRepository<IndmConfirmationCost> IndmConfirmationCost => SyncTable<IndmConfirmationCost>();
		public ISyncRepository<IndmConfirmationObject> IndmConfirmationObject => SyncTable<IndmConfirmationObject>();
		public ISyncRepository<IsdmConfirmationProjectOrder> IsdmConfirmationProjectOrder => SyncTable<IsdmConfirmationProjectOrder>();

		public ISyncRepository<IsdmConfirmationProjectOrderItem> IsdmConfirmationProjectOrderItem => SyncTable<IsdmConfirmationProjectOrderItem>();
		public ISyncRepository<IsdmConfirmationProjectResourceAllocation> IsdmConfirmationProjectResourceAllocation => SyncTable<IsdmConfirmationProjectResourceAllocation>();
		public ISyncRepository<IsdmConfirmationServiceOrder> IsdmConfirmationServiceOrder => SyncTable<IsdmConfirmationServiceOrder>();
		public ISyncRepository<IsdmConfirmationServiceOrderItem> IsdmConfirmationServiceOrderItem => SyncTable<IsdmConfirmationServiceOrderItem>();
		public ISyncRepository<IsdmConfirmationServiceResourceAllocation> IsdmConfirmationServiceResourceAllocation => SyncTable<IsdmConfirmationServiceResourceAllocation>();
		/// <summary>
		/// An IsdmConfiguration type placed among the confirmation properties; it resolves the same
		/// way as the configuration group above.
		/// </summary>
		public ISyncRepository<IsdmConfigurationEmployeeResource> IsdmConfigurationEmployeeResource => SyncTable<IsdmConfigurationEmployeeResource>();
		public ISyncRepository<IndmConfirmationMaterial> IndmConfirmationMaterial => SyncTable<IndmConfirmationMaterial>();
		public ISyncRepository<IndmSignature> IndmSignature => SyncTable<IndmSignature>();
		public ISyncRepository<IndmConfirmationChecklistItem> IndmConfirmationChecklistItem => SyncTable<IndmConfirmationChecklistItem>();
		public ISyncRepository<IndmConfirmationChecklistPickList> IndmConfirmationChecklistPickList => SyncTable<IndmConfirmationChecklistPickList>();
		public ISyncRepository<IndmConfirmationServiceCodeItem> IndmConfirmationServiceCodeItem => SyncTable<IndmConfirmationServiceCodeItem>();

		/// <summary>
		/// Service request, time, vacation request and activity repositories, each paired with a
		/// Header type resolved separately.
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
		/// <summary>
		/// UserCalendar comes from the UserData namespace, not the Old.V2_34 models, but is still
		/// exposed through SyncTable.
		/// </summary>
		public ISyncRepository<UserCalendar> UserCalendar => SyncTable<UserCalendar>();
		/// <summary>
		/// Property names here add Data, while the resolved types are CoworkerAttachmentView and
		/// CoworkerView; callers must use the property names.
		/// </summary>
		public ISyncRepository<CoworkerAttachmentView> CoworkerAttachmentDataView => SyncTable<CoworkerAttachmentView>();
		public ISyncRepository<CoworkerView> CoworkerDataView => SyncTable<CoworkerView>();
		/// <summary>
		/// From here on, properties are typed as ILocalRepository and resolved through LocalTable
		/// instead of SyncTable.
		/// </summary>
		public ILocalRepository<LocalSignature> LocalSignature => LocalTable<LocalSignature>();
		public ILocalRepository<LocalSignatureImage> LocalSignatureImage => LocalTable<LocalSignatureImage>();
		public ILocalRepository<LocalServiceRequest> LocalServiceRequest => LocalTable<LocalServiceRequest>();
		public ILocalRepository<LocalServiceRequestItem> LocalServiceRequestItem => LocalTable<LocalServiceRequestItem>();
		/// <summary>
		/// The property name is plural (TabbedPagesSetting), but the element type it resolves is
		/// TabbedPageSetting.
		/// </summary>
		public ILocalRepository<TabbedPageSetting> TabbedPagesSetting => LocalTable<TabbedPageSetting>();
		public ILocalRepository<MenuItemSetting> MenuItemSetting => LocalTable<MenuItemSetting>();
		/// <summary>
		/// SyncLog, like MenuItemSetting and the tab settings, goes through LocalTable.
		/// </summary>
		public ILocalRepository<SyncLog> SyncLog => LocalTable<SyncLog>();
		public ILocalRepository<LocalAttachment> LocalAttachment => LocalTable<LocalAttachment>();
		public ILocalRepository<LocalActivityAttachment> LocalActivityAttachment => LocalTable<LocalActivityAttachment>();
		public ILocalRepository<LocalDocument> LocalDocument => LocalTable<LocalDocument>();
		public ILocalRepository<LocalServiceRequestAttachment> LocalServiceRequestAttachment => LocalTable<LocalServiceRequestAttachment>();
		/// <summary>
		/// Last local repository; a new entity type needs a container registration for its
		/// repository before a property like this can resolve it.
		/// </summary>
		public ILocalRepository<LocalEntityFilter> LocalEntityFilter => LocalTable<LocalEntityFilter>();
	}
}
