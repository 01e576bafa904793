#pragma warning disable 1591

namespace ALTEVO.CALLAREL.Client.DataAccess
{
	using ALTEVO.CALLAREL.Client.DataModelLocal;
	using WELDAVIK.DataModel.Configuration.Configuration.Indm;
	using WELDAVIK.DataModel.Configuration.Configuration.Isdm;
	using WELDAVIK.DataModel.Confirmation.Confirmation.Indm;
	using WELDAVIK.DataModel.Confirmation.Confirmation.Isdm.Project;
	using WELDAVIK.DataModel.Confirmation.Confirmation.Isdm.Service;
	using WELDAVIK.DataModel.Generic;
	using WELDAVIK.DataModel.Old.V2_39.Activity.Activity.Isdm;
	using WELDAVIK.DataModel.Old.V2_39.Time.Time.Isdm;
	using WELDAVIK.DataModel.ServiceRequest.ServiceRequest.Isdm;
	using WELDAVIK.DataModel.UserData.UserData.Indm;
	using WELDAVIK.DataModel.VacationRequest.VacationRequest.Isdm;
	using WELDAVIK.DataModel.View;

	/// <summary>
	/// Nothing ties this interface to the 2.39 context. A change made there has to be copied here
	/// by hand to keep the two identical.
	/// </summary>
	public interface IAppDataContext_2_40
	{
		ISyncRepository<IsdmConfigurationContact> IsdmConfigurationContact { get; }
		ISyncRepository<IsdmConfigurationCurrency> IsdmConfigurationCurrency { get; }
		ISyncRepository<IsdmConfigurationMaterial> IsdmConfigurationMaterial { get; }
		ISyncRepository<IsdmConfigurationMaterialAllocation> IsdmConfigurationMaterialAllocation { get; }
		ISyncRepository<IsdmConfigurationQuantityUnit> IsdmConfigurationQuantityUnit { get; }
		ISyncRepository<IsdmConfigurationStatus> IsdmConfigurationStatus { get; }
		ISyncRepository<IsdmConfigurationStatusValue> IsdmConfigurationStatusValue { get; }
		ISyncRepository<IsdmConfigurationOperationType> IsdmConfigurationOperationType { get; }
		ISyncRepository<IsdmConfigurationFileCategory> IsdmConfigurationFileCategory { get; }
		ISyncRepository<IsdmConfigurationSystemContact> IsdmConfigurationSystemContact { get; }
		ISyncRepository<IsdmConfigurationSystem> IsdmConfigurationSystem { get; }
		ISyncRepository<IsdmConfigurationEmployeeResource> IsdmConfigurationEmployeeResource { get; }
		ISyncRepository<IndmConfigurationAttachment> IndmConfigurationAttachment { get; }
		ISyncRepository<IsdmConfigurationServiceCode> IsdmConfigurationServiceCode { get; }
		ISyncRepository<IsdmConfigurationActivityCategory> IsdmConfigurationActivityCategory { get; }
		ISyncRepository<IsdmConfigurationActivityTemplate> IsdmConfigurationActivityTemplate { get; }
		ISyncRepository<IsdmConfigurationCostType> IsdmConfigurationCostType { get; }
		/// <summary>
		/// Billing types exist in this context and in 2.39 only; the 2.38 context has no such
		/// member.
		/// </summary>
		ISyncRepository<IsdmConfigurationBillingType> IsdmConfigurationBillingType { get; }
		ISyncRepository<IsdmConfirmationHeader> IsdmConfirmationHeader { get; }
		ISyncRepository<IndmAttachment> IndmAttachment { get; }
		/// <summary>
		/// Status references are typed ISyncRepository here as well, not ILocalRepository, despite
		/// the Local in the type name.
		/// </summary>
		ISyncRepository<GedmLocalStatusReference> GedmLocalStatusReference { get; }
		ISyncRepository<IndmConfirmationCost> IndmConfirmationCost { get; }
		ISyncRepository<IndmConfirmationObject> IndmConfirmationObject { get; }
		ISyncRepository<IsdmConfirmationProjectOrder> IsdmConfirmationProjectOrder { get; }
		ISyncRepository<IsdmConfirmationProjectOrderItem> IsdmConfirmationProjectOrderItem { get; }
		ISyncRepository<IsdmConfirmationProjectResourceAllocation> IsdmConfirmationProjectResourceAllocation { get; }
		ISyncRepository<IsdmConfirmationServiceOrder> IsdmConfirmationServiceOrder { get; }
		ISyncRepository<IsdmConfirmationServiceOrderItem> IsdmConfirmationServiceOrderItem { get; }
		ISyncRepository<IsdmConfirmationServiceResourceAllocation> IsdmConfirmationServiceResourceAllocation { get; }
		ISyncRepository<IndmConfirmationMaterial> IndmConfirmationMaterial { get; }
		ISyncRepository<IndmSignature> IndmSignature { get; }
		ISyncRepository<IndmConfirmationChecklistItem> IndmConfirmationChecklistItem { get; }
		ISyncRepository<IndmConfirmationChecklistPickList> IndmConfirmationChecklistPickList { get; }
		ISyncRepository<IndmConfirmationServiceCodeItem> IndmConfirmationServiceCodeItem { get; }
		ISyncRepository<IsdmServiceRequestHeader> IsdmServiceRequestHeader { get; }
		ISyncRepository<IsdmServiceRequest> IsdmServiceRequest { get; }
		ISyncRepository<IsdmServiceRequestItem> IsdmServiceRequestItem { get; }
		ISyncRepository<IsdmServiceRequestAttachment> IsdmServiceRequestAttachment { get; }
		ISyncRepository<UserCalendar> UserCalendar { get; }

		/// <summary>
		/// View repositories are reached through properties whose names add Data, such as
		/// MyTaskDataView for MyTaskView.
		/// </summary>
		ISyncRepository<CoworkerAttachmentView> CoworkerAttachmentDataView { get; }
		ISyncRepository<CoworkerView> CoworkerDataView { get; }
		ISyncRepository<MyTaskView> MyTaskDataView { get; }

		/// <summary>
		/// The ILocalRepository group matches 2.38 and 2.39 member for member.
		/// </summary>
		ILocalRepository<LocalAttachment> LocalAttachment { get; }
		ILocalRepository<LocalSignature> LocalSignature { get; }
		ILocalRepository<LocalSignatureImage> LocalSignatureImage { get; }
		/// <summary>
		/// The property name is plural while the type TabbedPageSetting is singular.
		/// </summary>
		ILocalRepository<TabbedPageSetting> TabbedPagesSetting { get; }
		ILocalRepository<MenuItemSetting> MenuItemSetting { get; }
		ILocalRepository<SyncLog> SyncLog { get; }
		ILocalRepository<LocalDocument> LocalDocument { get; }
		ILocalRepository<LocalServiceRequest> LocalServiceRequest { get; }
		ILocalRepository<LocalServiceRequestItem> LocalServiceRequestItem { get; }
		ILocalRepository<LocalActivityAttachment> LocalActivityAttachment { get; }
		ILocalRepository<LocalServiceRequestAttachment> LocalServiceRequestAttachment { get; }
		ILocalRepository<LocalEntityFilter> LocalEntityFilter { get; }

		ISyncRepository<IsdmConfigurationTimePauseReason> IsdmConfigurationTimePauseReason { get; }
		ISyncRepository<IsdmConfigurationVacationType> IsdmConfigurationVacationType { get; }
		/// <summary>
		/// IsdmTime and IsdmTimeHeader take the Old.V2_39 types from the Time using directive.
		/// These are the same types as in 2.39, not the WELDAVIK.DataModel.Time types used by 2.38.
		/// </summary>
		ISyncRepository<IsdmTime> IsdmTime { get; }
		ISyncRepository<IsdmTimeHeader> IsdmTimeHeader { get; }
		ISyncRepository<IsdmVacationRequest> IsdmVacationRequest { get; }
		ISyncRepository<IsdmVacationRequestHeader> IsdmVacationRequestHeader { get; }
		/// <summary>
		/// The three activity members use the Old.V2_39 Activity types, matching 2.39. Only 2.38
		/// spells out WELDAVIK.DataModel.Activity types for these properties.
		/// </summary>
		ISyncRepository<IsdmActivity> IsdmActivity { get; }
		ISyncRepository<IsdmActivityHeader> IsdmActivityHeader { get; }
		ISyncRepository<IsdmActivityAttachment> IsdmActivityAttachment { get; }
	}
}
