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
	using WELDAVIK.DataModel.ServiceRequest.ServiceRequest.Isdm;
	using WELDAVIK.DataModel.Time;
	using WELDAVIK.DataModel.UserData.UserData.Indm;
	using WELDAVIK.DataModel.VacationRequest.VacationRequest.Isdm;
	using WELDAVIK.DataModel.View;

	/// <summary>
	/// Data context for schema 2.38. Each property gives one repository per entity type. This
	/// version has no billing-type table. Its time types come from WELDAVIK.DataModel.Time, and
	/// its activity types from WELDAVIK.DataModel.Activity. Keep this list in step with the
	/// entity types that a 2.38 store holds.
	/// </summary>
	public interface IAppDataContext_2_38
	{
		/// <summary>
		/// Member order has no effect on the compiler, but it is the same across the 2.38, 2.39 and
		/// 2.40 contexts. That lets the three files be compared line by line when a member is added
		/// or removed.
		/// </summary>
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
		ISyncRepository<IsdmConfirmationHeader> IsdmConfirmationHeader { get; }
		ISyncRepository<IndmAttachment> IndmAttachment { get; }
		/// <summary>
		/// GedmLocalStatusReference goes through ISyncRepository like the entities around it, not
		/// through ILocalRepository, even though its type name contains Local.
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
		/// <summary>
		/// UserCalendar closes the synchronized entity block. The views and the ILocalRepository
		/// group come next, and the time, vacation and activity entries come after them.
		/// </summary>
		ISyncRepository<UserCalendar> UserCalendar { get; }

		/// <summary>
		/// The view types are served through ISyncRepository, the same interface as the entity
		/// tables. Their property names end in DataView while the types end in View, so callers
		/// must use the property name, for example CoworkerDataView for CoworkerView.
		/// </summary>
		ISyncRepository<CoworkerAttachmentView> CoworkerAttachmentDataView { get; }
		ISyncRepository<CoworkerView> CoworkerDataView { get; }
		ISyncRepository<MyTaskView> MyTaskDataView { get; }

		/// <summary>
		/// From here the group is typed ILocalRepository rather than ISyncRepository. SyncLog and
		/// the two setting types sit in this group beside the Local-prefixed types.
		/// </summary>
		ILocalRepository<LocalAttachment> LocalAttachment { get; }
		ILocalRepository<LocalSignature> LocalSignature { get; }
		ILocalRepository<LocalSignatureImage> LocalSignatureImage { get; }
		/// <summary>
		/// The property is plural, TabbedPagesSetting, while its type is TabbedPageSetting.
		/// Renaming either one means updating every context and its implementations.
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

		/// <summary>
		/// The list returns to ISyncRepository here for time, vacation and activity data. This is
		/// the part of the context where the time and activity types differ from those of 2.39 and
		/// 2.40.
		/// </summary>
		ISyncRepository<IsdmConfigurationTimePauseReason> IsdmConfigurationTimePauseReason { get; }
		ISyncRepository<IsdmConfigurationVacationType> IsdmConfigurationVacationType { get; }
		/// <summary>
		/// IsdmTime and IsdmTimeHeader resolve to WELDAVIK.DataModel.Time here, not to the
		/// Old.V2_39 namespace that the 2.39 and 2.40 contexts import.
		/// </summary>
		ISyncRepository<IsdmTime> IsdmTime { get; }
		ISyncRepository<IsdmTimeHeader> IsdmTimeHeader { get; }
		ISyncRepository<IsdmVacationRequest> IsdmVacationRequest { get; }
		ISyncRepository<IsdmVacationRequestHeader> IsdmVacationRequestHeader { get; }
		/// <summary>
		/// The activity types are written with full names so that they resolve to
		/// WELDAVIK.DataModel.Activity. The 2.39 and 2.40 contexts take them from Old.V2_39
		/// instead.
		/// </summary>
		ISyncRepository<WELDAVIK.DataModel.Activity.IsdmActivity> IsdmActivity { get; }
		ISyncRepository<WELDAVIK.DataModel.Activity.IsdmActivityHeader> IsdmActivityHeader { get; }
		ISyncRepository<WELDAVIK.DataModel.Activity.IsdmActivityAttachment> IsdmActivityAttachment { get; }
	}
}
