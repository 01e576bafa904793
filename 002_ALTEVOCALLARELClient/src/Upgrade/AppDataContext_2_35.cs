using ALTEVO.CALLAREL.Client.Authentication;
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.DataModelLocal;
using ALTEVO.CALLAREL.Client.Interfaces;

using WELDAVIK.DataModel;
using Old = WELDAVIK.DataModel.Old;

using DryIoc;

using System;

namespace ALTEVO.CALLAREL.Client.Upgrade
{
    /// <summary>
    /// Klasa przechowująca informacje o dostępnych tabelach w bazie danych w chmurze AzureMobileService
    /// </summary>
    public class AppDataContext_2_35 : AzureCloudServiceContext<AADAccount>, IAppDataContext_2_35
    {
        /// <summary>
        /// All table access in this class goes through this container, so the container must be
        /// fully configured before any repository property is read. Registering types afterwards
        /// changes what later reads return.
        /// </summary>
        protected IContainer Container { get; }

        /// <summary>
        /// Konstruktor z parametrami
        /// </summary>
        /// <param name="options">Opcje konfigurujące kontener bazy danych</param>
        public AppDataContext_2_35(IContainer container, ICloudServiceOptions options, ILoginProvider<AADAccount> loginProvider, Lazy<IMobileServiceClientFactory> clientFactory, ILocalStoreDbProvider localStorageDbProvider, ISyncHandler syncHandler)
            : base(options, loginProvider, syncHandler, clientFactory, localStorageDbProvider)
        {
            // Stored without a null check. A null container is only noticed at the first table
            // lookup, as a NullReferenceException in SyncTable, Table or LocalTable.
            Container = container;
        }

        /// <summary>
        /// Metoda zwracajaca tablę SYNC z bazy danych
        /// </summary>
        /// <typeparam name="T">Typ danych na obiekcie klasy MobileServiceHelperTable</typeparam>
        /// <returns>Obiekt z tabelą danych T</returns>
        public override ISyncRepository<T> SyncTable<T>()
        {
            // Every call asks the container again rather than caching, so whether two calls return
            // the same repository depends only on how ISyncRepository<T> is registered. If no
            // registration matches T, DryIoc's Resolve throws by default and does not return null,
            // so callers get an exception rather than an empty table.
            return Container.Resolve<ISyncRepository<T>>();
        }

        /// <summary>
        /// Metoda zwracajaca tablę z bazy danych
        /// </summary>
        /// <typeparam name="T">Typ danych na obiekcie klasy MobileServiceHelperTable</typeparam>
        /// <returns>Obiekt z tabelą danych T</returns>
        public override IRepository<T> Table<T>()
        {
            // This overrides the base context's table lookup, so any table creation logic in the
            // base class is bypassed. The container alone decides which IRepository<T>
            // implementation is used for each type T.
            return Container.Resolve<IRepository<T>>();
        }

        /// <summary>
        /// Metoda zwracajaca tablę z bazy danych
        /// </summary>
        /// <typeparam name="T">Typ danych na obiekcie klasy MobileServiceHelperTable</typeparam>
        /// <returns>Obiekt z tabelą danych T</returns>
        public override ILocalRepository<T> LocalTable<T>()
        {
            // Device-local tables come from the same container, so a local table type needs its
            // own ILocalRepository<T> registration. A registration for the sync or plain
            // repository interfaces does not satisfy this call.
            return Container.Resolve<ILocalRepository<T>>();
        }

        #region ISDM 2.12 configuration entties

        /// <summary>
        /// Właściwość zwraca dostęp do tabeli bazy danych w chmurze
        /// </summary>
        public ISyncRepository<Old.V2_35.Configuration.Configuration.Isdm.IsdmConfigurationContact> IsdmConfigurationContact
        {
            get
            {
                // Each property getter resolves again on every read. Code that reads the same
                // property twice during the upgrade should keep the first result in a local
                // variable if it relies on working with one instance.
                return SyncTable<Old.V2_35.Configuration.Configuration.Isdm.IsdmConfigurationContact>();
            }
        }

        /// <summary>
        /// Właściwość zwraca dostęp do tabeli bazy danych w chmurze
        /// </summary>
        public ISyncRepository<Old.V2_35.Configuration.Configuration.Isdm.IsdmConfigurationCurrency> IsdmConfigurationCurrency
        {
            get
            {
                return SyncTable<Old.V2_35.Configuration.Configuration.Isdm.IsdmConfigurationCurrency>();
            }
        }

        /// <summary>
        /// Właściwość zwraca dostęp do tabeli bazy danych w chmurze
        /// </summary>
        public ISyncRepository<Old.V2_35.Configuration.Configuration.Isdm.IsdmConfigurationMaterial> IsdmConfigurationMaterial
        {
            get
            {
                return SyncTable<Old.V2_35.Configuration.Configuration.Isdm.IsdmConfigurationMaterial>();
            }
        }

        /// <summary>
        /// Właściwość zwraca dostęp do tabeli bazy danych w chmurze
        /// </summary>
        public ISyncRepository<Old.V2_35.Configuration.Configuration.Isdm.IsdmConfigurationMaterialAllocation> IsdmConfigurationMaterialAllocation
        {
            get
            {
                return SyncTable<Old.V2_35.Configuration.Configuration.Isdm.IsdmConfigurationMaterialAllocation>();
            }
        }

        #endregion ISDM 2.12 configuration entties

        #region INDM 2.12 configuration entities

        /// <summary>
        /// Właściwość zwraca dostęp do tabeli bazy danych w chmurze
        /// </summary>
        public ISyncRepository<Old.V2_35.Configuration.Configuration.Isdm.IsdmConfigurationQuantityUnit> IsdmConfigurationQuantityUnit
        {
            get
            {
                return SyncTable<Old.V2_35.Configuration.Configuration.Isdm.IsdmConfigurationQuantityUnit>();
            }
        }

        /// <summary>
        /// Właściwość zwraca dostęp do tabeli bazy danych w chmurze
        /// </summary>
        public ISyncRepository<Old.V2_35.Configuration.Configuration.Isdm.IsdmConfigurationOperationType> IsdmConfigurationOperationType
        {
            get
            {
                return SyncTable<Old.V2_35.Configuration.Configuration.Isdm.IsdmConfigurationOperationType>();
            }
        }

        /// <summary>
        /// Właściwość zwraca dostęp do tabeli bazy danych w chmurze
        /// </summary>
        public ISyncRepository<Old.V2_35.Configuration.Configuration.Isdm.IsdmConfigurationStatus> IsdmConfigurationStatus
        {
            get
            {
                return SyncTable<Old.V2_35.Configuration.Configuration.Isdm.IsdmConfigurationStatus>();
            }
        }

        /// <summary>
        /// Właściwość zwraca dostęp do tabeli bazy danych w chmurze
        /// </summary>
        public ISyncRepository<Old.V2_35.Configuration.Configuration.Isdm.IsdmConfigurationStatusValue> IsdmConfigurationStatusValue
        {
            get
            {
                return SyncTable<Old.V2_35.Configuration.Configuration.Isdm.IsdmConfigurationStatusValue>();
            }
        }

        /// <summary>
        /// Właściwość zwraca dostęp do tabeli bazy danych w chmurze
        /// </summary>
        public ISyncRepository<Old.V2_35.Configuration.Configuration.Isdm.IsdmConfigurationFileCategory> IsdmConfigurationFileCategory
        {
            get
            {
                return SyncTable<Old.V2_35.Configuration.Configuration.Isdm.IsdmConfigurationFileCategory>();
            }
        }

        /// <summary>
        /// Właściwość zwraca dostęp do tabeli bazy danych w chmurze
        /// </summary>
        public ISyncRepository<Old.V2_35.Configuration.Configuration.Isdm.IsdmConfigurationSystemContact> IsdmConfigurationSystemContact
        {
            get
            {
                return SyncTable<Old.V2_35.Configuration.Configuration.Isdm.IsdmConfigurationSystemContact>();
            }
        }

        /// <summary>
        /// Właściwość zwraca dostęp do tabeli bazy danych w chmurze
        /// </summary>
        public ISyncRepository<Old.V2_35.Configuration.Configuration.Isdm.IsdmConfigurationSystem> IsdmConfigurationSystem
        {
            get
            {
                return SyncTable<Old.V2_35.Configuration.Configuration.Isdm.IsdmConfigurationSystem>();
            }
        }

        /// <summary>
        /// Właściwość zwraca dostęp do tabeli bazy danych w chmurze
        /// </summary>
        public ISyncRepository<Old.V2_35.Configuration.Configuration.Indm.IndmConfigurationAttachment> IndmConfigurationAttachment
        {
            get
            {
                return SyncTable<Old.V2_35.Configuration.Configuration.Indm.IndmConfigurationAttachment>();
            }
        }

        /// <summary>
        /// Właściwość zwraca dostęp do tabeli bazy danych w chmurze
        /// </summary>
        public ISyncRepository<Old.V2_35.Configuration.Configuration.Isdm.IsdmConfigurationTimePauseReason> IsdmConfigurationTimePauseReason
        {
            get
            {
                return SyncTable<Old.V2_35.Configuration.Configuration.Isdm.IsdmConfigurationTimePauseReason>();
            }
        }

        /// <summary>
        /// Właściwość zwraca dostęp do tabeli bazy danych w chmurze
        /// </summary>
        public ISyncRepository<Old.V2_35.Configuration.Configuration.Isdm.IsdmConfigurationServiceCode> IsdmConfigurationServiceCode
        {
            get
            {
                return SyncTable<Old.V2_35.Configuration.Configuration.Isdm.IsdmConfigurationServiceCode>();
            }
        }

        /// <summary>
        /// Właściwość zwraca dostęp do tabeli bazy danych w chmurze
        /// </summary>
        public ISyncRepository<Old.V2_35.Configuration.Configuration.Isdm.IsdmConfigurationActivityCategory> IsdmConfigurationActivityCategory
        {
            get
            {
                return SyncTable<Old.V2_35.Configuration.Configuration.Isdm.IsdmConfigurationActivityCategory>();
            }
        }

        /// <summary>
        /// Właściwość zwraca dostęp do tabeli bazy danych w chmurze
        /// </summary>
        public ISyncRepository<Old.V2_35.Configuration.Configuration.Isdm.IsdmConfigurationActivityTemplate> IsdmConfigurationActivityTemplate
        {
            get
            {
                return SyncTable<Old.V2_35.Configuration.Configuration.Isdm.IsdmConfigurationActivityTemplate>();
            }
        }

        /// <summary>
        /// Właściwość zwraca dostęp do tabeli bazy danych w chmurze
        /// </summary>
        public ISyncRepository<Old.V2_35.Configuration.Configuration.Isdm.IsdmConfigurationCostType> IsdmConfigurationCostType
        {
            get
            {
                return SyncTable<Old.V2_35.Configuration.Configuration.Isdm.IsdmConfigurationCostType>();
            }
        }


        /// <summary>
        /// Właściwość zwraca dostęp do tabeli bazy danych w chmurze
        /// </summary>
        public ISyncRepository<Old.V2_35.Confirmation.Confirmation.Isdm.Project.IsdmConfirmationHeader> IsdmConfirmationHeader
        {
            get
            {
                // Confirmation headers are reached through the project sub-namespace of the old
                // model. Service order types live beside it in the service sub-namespace, so the
                // two must not be swapped when mapping data.
                return SyncTable<Old.V2_35.Confirmation.Confirmation.Isdm.Project.IsdmConfirmationHeader>();
            }
        }

        /// <summary>
        /// Właściwość zwraca dostęp do tabeli bazy danych w chmurze
        /// </summary>
        public ISyncRepository<Old.V2_35.Confirmation.Confirmation.Indm.IndmAttachment> IndmAttachment
        {
            get
            {
                // The generic argument fixes which old model type is read from the cloud table.
                // Pointing it at a current model type would read the table with the newer schema
                // instead of the 2.35 one.
                return SyncTable<Old.V2_35.Confirmation.Confirmation.Indm.IndmAttachment>();
            }
        }

        #endregion INDM 2.12 configuration entities

        #region ISDM 2.12 generic

        /// <summary>
        /// Właściwość zwraca dostęp do tabeli bazy danych w chmurze
        /// </summary>
        public ISyncRepository<Old.V2_35.Generic.GedmLocalReference> GedmLocalReference
        {
            get
            {
                // Local references belong to the old generic namespace, not to a configuration or
                // confirmation group, so they are resolved for that type only.
                return SyncTable<Old.V2_35.Generic.GedmLocalReference>();
            }
        }

        /// <summary>
        /// Właściwość zwraca dostęp do tabeli bazy danych w chmurze
        /// </summary>
        public ISyncRepository<Old.V2_35.Generic.GedmLocalStatusReference> GedmLocalStatusReference
        {
            get
            {
                return SyncTable<Old.V2_35.Generic.GedmLocalStatusReference>();
            }
        }

        #endregion ISDM 2.12 generic

        #region ISDM 2.12 confirmation

        /// <summary>
        /// Właściwość zwraca dostęp do tabeli bazy danych w chmurze
        /// </summary>
        public ISyncRepository<Old.V2_35.Confirmation.Confirmation.Indm.IndmConfirmationCost> IndmConfirmationCost
        {
            get
            {
                return SyncTable<Old.V2_35.Confirmation.Confirmation.Indm.IndmConfirmationCost>();
            }
        }

        /// <summary>
        /// Właściwość zwraca dostęp do tabeli bazy danych w chmurze
        /// </summary>
        public ISyncRepository<Old.V2_35.Confirmation.Confirmation.Indm.IndmConfirmationObject> IndmConfirmationObject
        {
            get
            {
                return SyncTable<Old.V2_35.Confirmation.Confirmation.Indm.IndmConfirmationObject>();
            }
        }

        /// <summary>
        /// Właściwość zwraca dostęp do tabeli bazy danych w chmurze
        /// </summary>
        public ISyncRepository<Old.V2_35.Confirmation.Confirmation.Isdm.Project.IsdmConfirmationProjectOrder> IsdmConfirmationProjectOrder
        {
            get
            {
                return SyncTable<Old.V2_35.Confirmation.Confirmation.Isdm.Project.IsdmConfirmationProjectOrder>();
            }
        }

        /// <summary>
        /// Właściwość zwraca dostęp do tabeli bazy danych w chmurze
        /// </summary>
        public ISyncRepository<Old.V2_35.Confirmation.Confirmation.Isdm.Project.IsdmConfirmationProjectOrderItem> IsdmConfirmationProjectOrderItem
        {
            get
            {
                return SyncTable<Old.V2_35.Confirmation.Confirmation.Isdm.Project.IsdmConfirmationProjectOrderItem>();
            }
        }

        /// <summary>
        /// Właściwość zwraca dostęp do tabeli bazy danych w chmurze
        /// </summary>
        public ISyncRepository<Old.V2_35.Confirmation.Confirmation.Isdm.Project.IsdmConfirmationProjectResourceAllocation> IsdmConfirmationProjectResourceAllocation
        {
            get
            {
                return SyncTable<Old.V2_35.Confirmation.Confirmation.Isdm.Project.IsdmConfirmationProjectResourceAllocation>();
            }
        }

        /// <summary>
        /// Właściwość zwraca dostęp do tabeli bazy danych w chmurze
        /// </summary>
        public ISyncRepository<Old.V2_35.Confirmation.Confirmation.Isdm.Service.IsdmConfirmationServiceOrder> IsdmConfirmationServiceOrder
        {
            get
            {
                return SyncTable<Old.V2_35.Confirmation.Confirmation.Isdm.Service.IsdmConfirmationServiceOrder>();
            }
        }

        /// <summary>
        /// Właściwość zwraca dostęp do tabeli bazy danych w chmurze
        /// </summary>
        public ISyncRepository<Old.V2_35.Confirmation.Confirmation.Isdm.Service.IsdmConfirmationServiceOrderItem> IsdmConfirmationServiceOrderItem
        {
            get
            {
                return SyncTable<Old.V2_35.Confirmation.Confirmation.Isdm.Service.IsdmConfirmationServiceOrderItem>();
            }
        }

        /// <summary>
        /// Właściwość zwraca dostęp do tabeli bazy danych w chmurze
        /// </summary>
        public ISyncRepository<Old.V2_35.Confirmation.Confirmation.Isdm.Service.IsdmConfirmationServiceResourceAllocation> IsdmConfirmationServiceResourceAllocation
        {
            get
            {
                return SyncTable<Old.V2_35.Confirmation.Confirmation.Isdm.Service.IsdmConfirmationServiceResourceAllocation>();
            }
        }

        /// <summary>
        /// Właściwość zwraca dostęp do tabeli bazy danych w chmurze
        /// </summary>
        public ISyncRepository<Old.V2_35.Configuration.Configuration.Isdm.IsdmConfigurationEmployeeResource> IsdmConfigurationEmployeeResource
        {
            get
            {
                // The employee resource type comes from the old configuration namespace even
                // though it is listed among the confirmation tables. Its repository therefore
                // needs a registration for that configuration type.
                return SyncTable<Old.V2_35.Configuration.Configuration.Isdm.IsdmConfigurationEmployeeResource>();
            }
        }

        /// <summary>
        /// Właściwość zwraca dostęp do tabeli bazy danych w chmurze
        /// </summary>
        public ISyncRepository<Old.V2_35.Confirmation.Confirmation.Indm.IndmConfirmationMaterial> IndmConfirmationMaterial
        {
            get
            {
                return SyncTable<Old.V2_35.Confirmation.Confirmation.Indm.IndmConfirmationMaterial>();
            }
        }

        /// <summary>
        /// Właściwość zwraca dostęp do tabeli bazy danych w chmurze
        /// </summary>
        public ISyncRepository<Old.V2_35.Confirmation.Confirmation.Indm.IndmSignature> IndmSignature
        {
            get
            {
                return SyncTable<Old.V2_35.Confirmation.Confirmation.Indm.IndmSignature>();
            }
        }

        /// <summary>
        /// Właściwość zwraca dostęp do tabeli bazy danych w chmurze
        /// </summary>
        public ISyncRepository<Old.V2_35.Confirmation.Confirmation.Indm.IndmConfirmationChecklistItem> IndmConfirmationChecklistItem
        {
            get
            {
                return SyncTable<Old.V2_35.Confirmation.Confirmation.Indm.IndmConfirmationChecklistItem>();
            }
        }

        /// <summary>
        /// Właściwość zwraca dostęp do tabeli bazy danych w chmurze
        /// </summary>
        public ISyncRepository<Old.V2_35.Confirmation.Confirmation.Indm.IndmConfirmationChecklistPickList> IndmConfirmationChecklistPickList
        {
            get
            {
                return SyncTable<Old.V2_35.Confirmation.Confirmation.Indm.IndmConfirmationChecklistPickList>();
            }
        }

        /// <summary>
        /// Właściwość zwraca dostęp do tabeli bazy danych w chmurze
        /// </summary>
        public ISyncRepository<Old.V2_35.Confirmation.Confirmation.Indm.IndmConfirmationServiceCodeItem> IndmConfirmationServiceCodeItem
        {
            get
            {
                return SyncTable<Old.V2_35.Confirmation.Confirmation.Indm.IndmConfirmationServiceCodeItem>();
            }
        }

        #endregion ISDM 2.12 confirmation

        #region ISDM 2.12 Service Request

        /// <summary>
        /// Właściwość zwraca dostęp do tabeli bazy danych w chmurze
        /// </summary>
        public ISyncRepository<Old.V2_35.ServiceRequest.ServiceRequest.Isdm.IsdmServiceRequestHeader> IsdmServiceRequestHeader
        {
            get
            {
                return SyncTable<Old.V2_35.ServiceRequest.ServiceRequest.Isdm.IsdmServiceRequestHeader>();
            }
        }

        /// <summary>
        /// Właściwość zwraca dostęp do tabeli bazy danych w chmurze
        /// </summary>
        public ISyncRepository<Old.V2_35.ServiceRequest.ServiceRequest.Isdm.IsdmServiceRequest> IsdmServiceRequest
        {
            get
            {
                return SyncTable<Old.V2_35.ServiceRequest.ServiceRequest.Isdm.IsdmServiceRequest>();
            }
        }

        /// <summary>
        /// Właściwość zwraca dostęp do tabeli bazy danych w chmurze
        /// </summary>
        public ISyncRepository<Old.V2_35.ServiceRequest.ServiceRequest.Isdm.IsdmServiceRequestItem> IsdmServiceRequestItem
        {
            get
            {
                return SyncTable<Old.V2_35.ServiceRequest.ServiceRequest.Isdm.IsdmServiceRequestItem>();
            }
        }

        /// <summary>
        /// Właściwość zwraca dostęp do tabeli bazy danych w chmurze
        /// </summary>
        public ISyncRepository<Old.V2_35.ServiceRequest.ServiceRequest.Isdm.IsdmServiceRequestAttachment> IsdmServiceRequestAttachment
        {
            get
            {
                return SyncTable<Old.V2_35.ServiceRequest.ServiceRequest.Isdm.IsdmServiceRequestAttachment>();
            }
        }

        #endregion ISDM 2.12 Service Request

        #region ISDM 2.12 Time

        /// <summary>
        /// Właściwość zwraca dostęp do tabeli bazy danych w chmurze
        /// </summary>
        public ISyncRepository<Old.V2_35.Time.Time.Isdm.IsdmTime> IsdmTime
        {
            get
            {
                return SyncTable<Old.V2_35.Time.Time.Isdm.IsdmTime>();
            }
        }

        /// <summary>
        /// Właściwość zwraca dostęp do tabeli bazy danych w chmurze
        /// </summary>
        public ISyncRepository<Old.V2_35.Time.Time.Isdm.IsdmTimeHeader> IsdmTimeHeader
        {
            get
            {
                return SyncTable<Old.V2_35.Time.Time.Isdm.IsdmTimeHeader>();
            }
        }

        #endregion ISDM 2.12 Time

        #region ISDM 2.12 Vacation request

        /// <summary>
        /// Właściwość zwraca dostęp do tabeli bazy danych w chmurze
        /// </summary>
        public ISyncRepository<Old.V2_35.Configuration.Configuration.Isdm.IsdmConfigurationVacationType> IsdmConfigurationVacationType
        {
            get
            {
                // Vacation types are read from the old configuration namespace, while the requests
                // and headers below use the vacation request namespace. Both need registrations
                // for the upgrade to read vacation data.
                return SyncTable<Old.V2_35.Configuration.Configuration.Isdm.IsdmConfigurationVacationType>();
            }
        }

        /// <summary>
        /// Właściwość zwraca dostęp do tabeli bazy danych w chmurze
        /// </summary>
        public ISyncRepository<Old.V2_35.VacationRequest.VacationRequest.Isdm.IsdmVacationRequest> IsdmVacationRequest
        {
            get
            {
                return SyncTable<Old.V2_35.VacationRequest.VacationRequest.Isdm.IsdmVacationRequest>();
            }
        }

        /// <summary>
        /// Właściwość zwraca dostęp do tabeli bazy danych w chmurze
        /// </summary>
        public ISyncRepository<Old.V2_35.VacationRequest.VacationRequest.Isdm.IsdmVacationRequestHeader> IsdmVacationRequestHeader
        {
            get
            {
                return SyncTable<Old.V2_35.VacationRequest.VacationRequest.Isdm.IsdmVacationRequestHeader>();
            }
        }

        #endregion ISDM 2.12 Vacation request

        #region ISDM 2.12 Activity

        /// <summary>
        /// Właściwość zwraca dostęp do tabeli bazy danych w chmurze
        /// </summary>
        public ISyncRepository<Old.V2_35.Activity.Activity.Isdm.IsdmActivity> IsdmActivity
        {
            get
            {
                return SyncTable<Old.V2_35.Activity.Activity.Isdm.IsdmActivity>();
            }
        }

        /// <summary>
        /// Właściwość zwraca dostęp do tabeli bazy danych w chmurze
        /// </summary>
        public ISyncRepository<Old.V2_35.Activity.Activity.Isdm.IsdmActivityHeader> IsdmActivityHeader
        {
            get
            {
                return SyncTable<Old.V2_35.Activity.Activity.Isdm.IsdmActivityHeader>();
            }
        }

        /// <summary>
        /// Właściwość zwraca dostęp do tabeli bazy danych w chmurze
        /// </summary>
        public ISyncRepository<Old.V2_35.Activity.Activity.Isdm.IsdmActivityAttachment> IsdmActivityAttachment
        {
            get
            {
                return SyncTable<Old.V2_35.Activity.Activity.Isdm.IsdmActivityAttachment>();
            }
        }

        #endregion ISDM 2.12 Activity

        #region ISDM 2.12 UserData

        /// <summary>
        /// Właściwość zwraca dostęp do tabeli bazy danych w chmurze
        /// </summary>
        public ISyncRepository<WELDAVIK.DataModel.UserData.UserData.Indm.UserCalendar> UserCalendar
        {
            get
            {
                // Unlike the tables above, this one uses the current WELDAVIK model type and not an
                // Old.V2_35 type. Any change to that current class also changes how this upgrade
                // context reads calendar data.
                return SyncTable<WELDAVIK.DataModel.UserData.UserData.Indm.UserCalendar>();
            }
        }

        #endregion ISDM 2.12 UserData

        #region Dane Widoków

        /// <summary>
        /// Tabela danych filtrowana
        /// </summary>
        public ISyncRepository<WELDAVIK.DataModel.View.CoworkerAttachmentView> CoworkerAttachmentDataView
        {
            get
            {
                // View types also come from the current WELDAVIK model. Their sync repositories are
                // resolved for those types, so a schema change in the views affects this upgrade
                // context too.
                return SyncTable<WELDAVIK.DataModel.View.CoworkerAttachmentView>();
            }
        }

        /// <summary>
        /// Tabela danych filtrowana
        /// </summary>
        public ISyncRepository<WELDAVIK.DataModel.View.CoworkerView> CoworkerDataView
        {
            get
            {
                // Resolved with the same single-call rule as the other views: each read yields
                // whatever the container registration provides.
                return SyncTable<WELDAVIK.DataModel.View.CoworkerView>();
            }
        }

        /// <summary>
        /// Tabela danych filtrowana
        /// </summary>
        public ISyncRepository<WELDAVIK.DataModel.View.MyTaskView> MyTaskDataView
        {
            get
            {
                // Same as the views above, this repository is tied to the current model type
                // rather than an Old.V2_35 type.
                return SyncTable<WELDAVIK.DataModel.View.MyTaskView>();
            }
        }

        #endregion Dane Widoków

        #region Baza Lokalna

        /// <summary>
        /// Device-local tables use the current local model types and do not sync with the cloud.
        /// Each of them depends on its own ILocalRepository&lt;T&gt; registration.
        /// </summary>
        public ILocalRepository<LocalSignature> LocalSignature
        {
            get
            {
                return LocalTable<LocalSignature>();
            }
        }

        /// <summary>
        /// Signature images are kept in a separate local table from signatures. An upgrade that
        /// moves one should handle the other as well if it keeps them paired.
        /// </summary>
        public ILocalRepository<LocalSignatureImage> LocalSignatureImage
        {
            get
            {
                return LocalTable<LocalSignatureImage>();
            }
        }

        /// <summary>
        /// The local service request and its items are separate tables, and each is resolved on its
        /// own. Nothing here enforces that an item's parent row exists.
        /// </summary>
        public ILocalRepository<LocalServiceRequest> LocalServiceRequest
        {
            get
            {
                return LocalTable<LocalServiceRequest>();
            }
        }

        public ILocalRepository<LocalServiceRequestItem> LocalServiceRequestItem
        {
            get
            {
                return LocalTable<LocalServiceRequestItem>();
            }
        }

        /// <summary>
        /// The property name is plural while the type is singular. The name shown here is what
        /// callers use, and the type decides which table is resolved.
        /// </summary>
        public ILocalRepository<TabbedPageSetting> TabbedPagesSetting
        {
            get
            {
                return LocalTable<TabbedPageSetting>();
            }
        }

        public ILocalRepository<MenuItemSetting> MenuItemSetting
        {
            get
            {
                return LocalTable<MenuItemSetting>();
            }
        }

        /// <summary>
        /// Sync logs are read through this local repository. The property resolves again on every
        /// read, like the others.
        /// </summary>
        public ILocalRepository<SyncLog> SyncLog
        {
            get
            {
                return LocalTable<SyncLog>();
            }
        }

        /// <summary>
        /// Generic, activity and service request attachments are separate local tables. Data for
        /// one kind is not visible through another kind's property.
        /// </summary>
        public ILocalRepository<LocalAttachment> LocalAttachment
        {
            get
            {
                return LocalTable<LocalAttachment>();
            }
        }

        public ILocalRepository<LocalActivityAttachment> LocalActivityAttachment
        {
            get
            {
                return LocalTable<LocalActivityAttachment>();
            }
        }


        /// <summary>
        /// Documents are held in their own local table, resolved through LocalTable like the rest.
        /// </summary>
        public ILocalRepository<LocalDocument> LocalDocument
        {
            get
            {
                return LocalTable<LocalDocument>();
            }
        }

        public ILocalRepository<LocalServiceRequestAttachment> LocalServiceRequestAttachment
        {
            get
            {
                return LocalTable<LocalServiceRequestAttachment>();
            }
        }

        /// <summary>
        /// Entity filters are stored locally, so they stay on the device and are not part of cloud
        /// sync.
        /// </summary>
        public ILocalRepository<LocalEntityFilter> LocalEntityFilter
        {
            get
            {
                return LocalTable<LocalEntityFilter>();
            }
        }

        #endregion Baza Lokalna
    }
}
