/*
 * Exposes the app's data tables typed against the V2_31 model namespaces, so code in the Upgrade
 * namespace can read stored data through those older entity types. Tables from the Isdm, Indm and
 * Generic model families are ISyncRepository properties, while Local* entities, SyncLog, tab
 * settings and entity filters are ILocalRepository properties. UserCalendar and the two view types
 * come from namespaces without a version. The alias makes IsdmConfigurationMaterial resolve to the
 * V2_31 configuration type, not to a same-named type from another imported namespace.
 */
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.DataModelLocal;
using WELDAVIK.DataModel.Old.V2_31.Activity.Activity.Isdm;
using WELDAVIK.DataModel.Old.V2_31.Configuration.Configuration.Indm;
using WELDAVIK.DataModel.Old.V2_31.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_31.Confirmation.Confirmation.Indm;
using WELDAVIK.DataModel.Old.V2_31.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_31.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Old.V2_31.Generic;
using WELDAVIK.DataModel.Old.V2_31.ServiceRequest.ServiceRequest.Isdm;
using WELDAVIK.DataModel.Old.V2_31.Time.Time.Isdm;
using WELDAVIK.DataModel.Old.V2_31.VacationRequest.VacationRequest.Isdm;
using WELDAVIK.DataModel.UserData.UserData.Indm;
using WELDAVIK.DataModel.View;
using IsdmConfigurationMaterial = WELDAVIK.DataModel.Old.V2_31.Configuration.Configuration.Isdm.IsdmConfigurationMaterial;

namespace ALTEVO.CALLAREL.Client.Upgrade
{
    public interface IAppDataContext_2_31
    {
        //Isdm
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

        /// <summary>
        /// IndmConfigurationAttachment comes from the Indm configuration namespace, not from Isdm
        /// like its neighbours.
        /// </summary>
        ISyncRepository<IndmConfigurationAttachment> IndmConfigurationAttachment { get; }

        ISyncRepository<IsdmConfigurationServiceCode> IsdmConfigurationServiceCode { get; }
        ISyncRepository<IsdmConfigurationActivityCategory> IsdmConfigurationActivityCategory { get; }
        ISyncRepository<IsdmConfigurationActivityTemplate> IsdmConfigurationActivityTemplate { get; }
        ISyncRepository<IsdmConfigurationCostType> IsdmConfigurationCostType { get; }        

        /// <summary>
        /// Confirmation data: header, attachments, local references and status references from the
        /// Generic namespace, costs and objects, then the project and service groups.
        /// </summary>
        ISyncRepository<IsdmConfirmationHeader> IsdmConfirmationHeader { get; }
        ISyncRepository<IndmAttachment> IndmAttachment { get; }
        ISyncRepository<GedmLocalReference> GedmLocalReference { get; }
        ISyncRepository<GedmLocalStatusReference> GedmLocalStatusReference { get; }
        ISyncRepository<IndmConfirmationCost> IndmConfirmationCost { get; }
        ISyncRepository<IndmConfirmationObject> IndmConfirmationObject { get; }

        /// <summary>
        /// Project and service confirmations mirror each other: order, order item, resource
        /// allocation.
        /// </summary>
        ISyncRepository<IsdmConfirmationProjectOrder> IsdmConfirmationProjectOrder { get; }
        ISyncRepository<IsdmConfirmationProjectOrderItem> IsdmConfirmationProjectOrderItem { get; }
        ISyncRepository<IsdmConfirmationProjectResourceAllocation> IsdmConfirmationProjectResourceAllocation { get; }

        ISyncRepository<IsdmConfirmationServiceOrder> IsdmConfirmationServiceOrder { get; }
        ISyncRepository<IsdmConfirmationServiceOrderItem> IsdmConfirmationServiceOrderItem { get; }
        ISyncRepository<IsdmConfirmationServiceResourceAllocation> IsdmConfirmationServiceResourceAllocation { get; }

        /// <summary>
        /// Material lines, signatures, checklist and service code items come from the Indm
        /// confirmation namespace.
        /// </summary>
        ISyncRepository<IndmConfirmationMaterial> IndmConfirmationMaterial { get; }
        ISyncRepository<IndmSignature> IndmSignature { get; }

        ISyncRepository<IndmConfirmationChecklistItem> IndmConfirmationChecklistItem { get; }
        ISyncRepository<IndmConfirmationChecklistPickList> IndmConfirmationChecklistPickList { get; }
        ISyncRepository<IndmConfirmationServiceCodeItem> IndmConfirmationServiceCodeItem { get; }

        /// <summary>
        /// Service requests are split into header, request, item and attachment.
        /// </summary>
        ISyncRepository<IsdmServiceRequestHeader> IsdmServiceRequestHeader { get; }
        ISyncRepository<IsdmServiceRequest> IsdmServiceRequest { get; }
        ISyncRepository<IsdmServiceRequestItem> IsdmServiceRequestItem { get; }
        ISyncRepository<IsdmServiceRequestAttachment> IsdmServiceRequestAttachment { get; }

        /// <summary>
        /// UserCalendar is typed from the UserData namespace, not from a V2_31 namespace.
        /// </summary>
        ISyncRepository<UserCalendar> UserCalendar { get; }

        // views
        ISyncRepository<CoworkerAttachmentView> CoworkerAttachmentDataView { get; }
        /// <summary>
        /// The property names end in DataView, but the entity types end in View.
        /// </summary>
        ISyncRepository<CoworkerView> CoworkerDataView { get; }

        // local repo
        ILocalRepository<LocalAttachment> LocalAttachment { get; }
        ILocalRepository<LocalSignature> LocalSignature { get; }
        ILocalRepository<LocalSignatureImage> LocalSignatureImage { get; }

        /// <summary>
        /// The property is named TabbedPagesSetting (plural), while the entity type is
        /// TabbedPageSetting.
        /// </summary>
        ILocalRepository<TabbedPageSetting> TabbedPagesSetting { get; }

        ILocalRepository<SyncLog> SyncLog { get; }
        ILocalRepository<LocalDocument> LocalDocument { get; }
        ILocalRepository<LocalServiceRequest> LocalServiceRequest { get; }
        ILocalRepository<LocalServiceRequestItem> LocalServiceRequestItem { get; }

        ILocalRepository<LocalActivityAttachment> LocalActivityAttachment { get; }
        ILocalRepository<LocalServiceRequestAttachment> LocalServiceRequestAttachment { get; }

        ILocalRepository<LocalEntityFilter> LocalEntityFilter { get; } 

        /// <summary>
        /// Sync repositories resume after the local block: time and vacation configuration, then
        /// time, vacation request and activity data.
        /// </summary>
        ISyncRepository<IsdmConfigurationTimePauseReason> IsdmConfigurationTimePauseReason { get; }
        ISyncRepository<IsdmConfigurationVacationType> IsdmConfigurationVacationType { get; }

        /// <summary>
        /// Time, vacation requests and activities each pair a record repository with a header
        /// repository.
        /// </summary>
        ISyncRepository<IsdmTime> IsdmTime { get; }
        ISyncRepository<IsdmTimeHeader> IsdmTimeHeader { get; }

        ISyncRepository<IsdmVacationRequest> IsdmVacationRequest { get; }
        ISyncRepository<IsdmVacationRequestHeader> IsdmVacationRequestHeader { get; }

        ISyncRepository<IsdmActivity> IsdmActivity { get; }
        ISyncRepository<IsdmActivityHeader> IsdmActivityHeader { get; }

        /// <summary>
        /// Activity attachments are exposed here as a sync repository and above as
        /// LocalActivityAttachment in a local repository.
        /// </summary>
        ISyncRepository<IsdmActivityAttachment> IsdmActivityAttachment { get; }
    }
}
