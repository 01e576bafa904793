/*
 * Loads, saves, sends, deletes and synchronizes service requests and their items through the data
 * context, turning stored records into display models and back. Reads load every order, contact
 * and system first and pass these lists to _GetServiceRequestFromDto, which fills in display names
 * from them. Writes go through UpsertServiceRequestAsync: a new request gets a fresh GUID and a
 * matching header row, and an existing one is updated and has its header timestamp refreshed.
 * Sending validates a request, marks it Sent and upserts it. Deletion removes attachments, then
 * items, then the request and its header, and most public methods report failures as FluentResults
 * Result values.
 */
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Interfaces.ServiceRequest;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.BaseErrors;
using ALTEVO.CALLAREL.Client.Models.ServiceRequest;
using Prism.Events;
using FluentResults;
using WELDAVIK.DataModel.Activity;
using WELDAVIK.DataModel.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Domain.Data;
using WELDAVIK.DataModel.Enums.Confirmation;
using WELDAVIK.DataModel.ServiceRequest.ServiceRequest.Indm;
using WELDAVIK.DataModel.Enums.ServiceRequest;
using WELDAVIK.DataModel.Generic;
using WELDAVIK.DataModel.ServiceRequest.ServiceRequest.Isdm;
using WELDAVIK.DataModel.View;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ISdmServiceRequest = WELDAVIK.DataModel.ServiceRequest.ServiceRequest.Isdm.IsdmServiceRequest;
using ISdmServiceRequestHeader = WELDAVIK.DataModel.ServiceRequest.ServiceRequest.Isdm.IsdmServiceRequestHeader;
using ISdmServiceRequestItem = WELDAVIK.DataModel.ServiceRequest.ServiceRequest.Isdm.IsdmServiceRequestItem;


namespace ALTEVO.CALLAREL.Client.Services.ServiceRequest
{
    /// <summary>
    /// Holds no mutable state of its own beyond the injected services, so every call reads and
    /// writes the store as it is at call time.
    /// </summary>
    public class ServiceRequestService : IServiceRequestService
    {
        #region Properties

        /// <summary>
        /// Store access for requests, headers, items, activities, quantity units and task views,
        /// each reached as a table property and queried with lambda filters.
        /// </summary>
        private IAppDataContext DataContext { get; }
        private ILocalizer Localizer { get; }
        private IEmployeeService EmployeeService { get; }
        private IServiceRequestAttachmentService AttachmentService { get; }
        private IMaterialService MaterialService { get; }
        private IServiceOrderService OrderService { get; }
        private IContactService ContactService { get; }
        private IServiceSystemService SystemService { get; }
        /// <summary>
        /// Used only to publish AttachmentsSyncedEvent after synchronization.
        /// </summary>
        private IEventAggregator EventAggregator { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Every dependency is required: the first eight throw ArgumentNullException on null and
        /// the event aggregator goes through Ensure.NotNull, so members use these properties
        /// without null checks.
        /// </summary>
        public ServiceRequestService(IAppDataContext dataContext, ILocalizer localizer, IEmployeeService employeeService, IServiceRequestAttachmentService serviceRequestAttachmentService, IMaterialService materialService, IServiceOrderService orderService, IContactService contactService, IServiceSystemService systemService, IEventAggregator eventAggregator)
        {
            DataContext = dataContext ?? throw new ArgumentNullException(nameof(dataContext));
            Localizer = localizer ?? throw new ArgumentNullException(nameof(localizer));
            EmployeeService = employeeService ?? throw new ArgumentNullException(nameof(employeeService));
            AttachmentService = serviceRequestAttachmentService ?? throw new ArgumentNullException(nameof(serviceRequestAttachmentService));
            MaterialService = materialService ?? throw new ArgumentNullException(nameof(materialService));
            OrderService = orderService ?? throw new ArgumentNullException(nameof(orderService));
            ContactService = contactService ?? throw new ArgumentNullException(nameof(contactService));
            SystemService = systemService ?? throw new ArgumentNullException(nameof(systemService));
            EventAggregator = Ensure.NotNull(eventAggregator, nameof(eventAggregator));
        }

        #region Get methods

        /// <summary>
        /// Builds a model for every stored request. The three lookup lists are loaded once before
        /// the loop, so each request resolves its order, customer, contact and system names in
        /// memory rather than by a query per record.
        /// </summary>
        public async Task<Result<List<IServiceRequest>>> GetServiceRequestsAsync()
        {
            var serviceRequests = new List<IServiceRequest>();

            // Any exception, whether from the lookups or from converting a single record, discards
            // the partly filled list and returns one LoadError with an empty id.
            try
            {
                var orders = await OrderService.GetServiceOrders();
                var contacts = await ContactService.GetContactsAsync();
                var systems = await SystemService.GetServiceSystems();

                foreach (var requestDto in await DataContext.IsdmServiceRequest.GetAllAsync())
                {
                    serviceRequests.Add(_GetServiceRequestFromDto(requestDto, orders, systems, contacts));
                }

            }
            catch (Exception ex)
            {
                var err = new LoadError(Localizer.GetText("Ent_ServiceRequest"), string.Empty).CausedBy(ex);

                return Result.Fail(err).Log(AnalyticsName.DataLoad);
            }


            return Result.Ok(serviceRequests);
        }


        /// <summary>
        /// A null or empty id fails as not found without touching the store.
        /// </summary>
        public async Task<Result<IServiceRequest>> GetServiceRequestAsync(string id)
        {
            if (id.IsNullOrEmpty())
            {
                return Result.Fail(new RecordNotFoundError(Localizer.GetText("Ent_ServiceRequest"), string.Empty));
            }

            try
            {
                var orders = await OrderService.GetServiceOrders();
                var contacts = await ContactService.GetContactsAsync();
                var systems = await SystemService.GetServiceSystems();

                // If the store yields null here, the conversion dereferences it and throws, which
                // surfaces as a LoadError below rather than as RecordNotFoundError.
                var entity = await DataContext.IsdmServiceRequest.GetAsync(id);

                var sr = _GetServiceRequestFromDto(entity, orders, systems, contacts);

                return Result.Ok(sr);
            }
            catch (Exception ex)
            {
                var err = new LoadError(Localizer.GetText("Ent_ServiceRequest"), string.Empty).CausedBy(ex);

                return Result.Fail(err).Log(AnalyticsName.DataLoad);
            }

        }


        /// <summary>
        /// Returns the items whose IsdmServiceRequestId equals the request's Id, each given a unit
        /// name and a material reference.
        /// </summary>
        public async Task<Result<List<IServiceRequestItem>>> GetServiceRequestItemsAsync(IServiceRequest serviceRequest)
        {
            if (serviceRequest == null || serviceRequest.Id.IsNullOrEmpty())
            {
                return Result.Fail(new RecordNotFoundError(Localizer.GetText("Ent_ServiceRequest"), string.Empty));
            }

            var results = new List<IServiceRequestItem>();
            try
            {
                var entities = await DataContext.IsdmServiceRequestItem.GetAllAsync(x => x.IsdmServiceRequestId == serviceRequest.Id);

                // Units and materials are loaded in full once and matched to each item in memory.
                var units = await DataContext.IsdmConfigurationQuantityUnit.GetAllAsync();

                var configurationMaterials = await MaterialService.GetConfigurationMaterials(false);

                foreach (var item in entities)
                {
                    var itemModel = _ConvertToModelServiceRequestItem(item, units, configurationMaterials);
                    results.Add(itemModel);
                }
            }
            catch (Exception ex)
            {
                var err = new LoadError(Localizer.GetText("Ent_ServiceRequest"), serviceRequest.Id).CausedBy(ex);

                return Result.Fail(err).Log(AnalyticsName.DataLoad);
            }

            return Result.Ok(results);
        }


        /// <summary>
        /// Builds an unsaved item from a chosen material, and selectedMaterial must not be null.
        /// The item takes the material's own Id, ServiceRequestId is not set here, and Reference
        /// falls back to N/A when IndmMaterial or its GedmLocalId is null.
        /// </summary>
        public IServiceRequestItem GetArticleFromMaterial(Material selectedMaterial)
        {
            var result = new ServiceRequestItem
            {
                Id = selectedMaterial.Id,
                Name = selectedMaterial.Name,
                Reference = selectedMaterial.IndmMaterial?.GedmLocalId ?? "N/A",
                IndmMaterialId = selectedMaterial.IndmMaterialId,
                IndmVolumeUnitId = selectedMaterial.IndmVolumeUnitId,
                Note = selectedMaterial.Note,
                Volume = selectedMaterial.Volume,
                VolumeUnit = selectedMaterial.VolumeUnit
            };

            return result;
        }

        #endregion


        #region Send Methods

        /// <summary>
        /// Method to send a service request. It sets the status of the request to Sent and updates the record.
        /// </summary>
        /// <param name="serviceRequest">The service request to send.</param>
        /// <param name="synchronizeItems">Whether or not to synchronize first all service request items.</param>
        /// <returns></returns>
        public async Task<Result> SendServiceRequestAsync(IServiceRequest serviceRequest, bool synchronizeItems = false)
        {
            // Validate whether or not the request can be sent
            if (serviceRequest == null)
            {
                return Result.Fail(new RecordIsNullError(Localizer.GetText("Ent_ServiceRequest")));
            }

            // The checks run in a fixed order (null, editability, customer, then item count), so a
            // request with several problems reports only the first one met.
            if (!serviceRequest.IsEditable)
            {
                return Result.Fail(new ServiceRequestSendError(serviceRequest));
            }

            if (serviceRequest.CustomerId.IsNullOrEmpty())
            {
                return Result.Fail(new ServiceRequestCustomerEmptyError(serviceRequest));
            }


            if (synchronizeItems)
            {
                // Syncing first means the count below reads the item table after synchronization.
                await SynchronizeServiceRequestItems(true);
            }

            // At most one item is allowed: 0 or 1 passes and 2 or more fails. GetItemsCountAsync
            // returns 0 when counting throws, so a failed count does not block sending.
            if (await GetItemsCountAsync(serviceRequest) > 1)
            {
                return Result.Fail(new ServiceRequestTooManyItemsError(serviceRequest));
            }

            // If it passed all the validations, change the request as sent and save the changes.
            serviceRequest.Status = IndmServiceRequestStatus.Sent;
            // The model is changed in place before saving, so the caller's object shows Sent and a
            // SentDate even if the upsert below fails.
            serviceRequest.SentDate = DateTimeOffset.Now;

            // A non-empty Id takes the update path, which also refreshes the header timestamp. An
            // empty Id would insert the request as a new record already marked Sent.
            return await UpsertServiceRequestAsync(serviceRequest);
        }


        /// <summary>
        /// Sends each request in turn and gathers every failure into one result. A request that
        /// fails does not stop the rest.
        /// </summary>
        public async Task<Result> SendServiceRequestsAsync(IEnumerable<IServiceRequest> serviceRequests, bool synchronizeItems = true)
        {
            if (serviceRequests == null)
            {
                return Result.Fail(new Error(Localizer.GetText("Err_NoServiceReqToSend")));
            }

            // WithErrors below adds to this same instance, so it turns failed as soon as any send
            // reports an error.
            var totalResult = Result.Ok();

            // Synchronize all service request items before we start sending the requests.
            await SynchronizeServiceRequestItems(synchronizeItems);

            foreach (var sr in serviceRequests)
            {
                // Each send runs with synchronizeItems false. Items were synced once above for the
                // whole batch, with the flag passed only as forceSettings, so that sync runs
                // whatever the flag is.
                var res = await SendServiceRequestAsync(sr);

                if (res.IsFailed)
                {
                    totalResult.WithErrors(res.Errors);
                }
            }

            return totalResult;
        }

        #endregion

        #region Delete Methods

        /// <summary>
        /// Deletes records directly from the database. Because of this, we can't revert this process if we want.
        /// </summary>
        /// <param name="serviceRequest"></param>
        /// <returns></returns>
        public async Task<Result> DeleteServiceRequestAsync(IServiceRequest serviceRequest)
        {
            if (serviceRequest == null)
            {
                return Result.Fail(new RecordIsNullError(Localizer.GetText("Ent_ServiceRequest")));
            }

            // Errors from attachment and item deletion are gathered here. Any such error, even for
            // one attachment, skips deleting the request itself, so the request stays in the store
            // with whatever attachments or items remain.
            var deleteResult = Result.Ok();

            foreach (var attachment in await AttachmentService.GetAttachmentsAsync(serviceRequest))
            {
                try
                {
                    // try to delete attachments from disk and from db 
                    await AttachmentService.DeleteAttachmentAsync(attachment);
                }
                catch (Exception ex)
                {
                    // The failure is recorded with the attachment's id and the loop goes on to the
                    // next attachment.
                    var err = new DeleteError(Localizer.GetText("Ent_Attachment"), attachment.Id).CausedBy(ex);

                    // If delete an attachment fails, try to delete the service requests and notify the user at the end.
                    deleteResult.WithError(err).Log(AnalyticsName.DataDelete);
                }
            }


            try
            {
                // then try to delete service request items.
                await DataContext.IsdmServiceRequestItem.DeleteAllAsync(x => x.IsdmServiceRequestId == serviceRequest.Id);
            }
            catch (Exception ex)
            {
                // Item deletion covers all items at once and has no single id, so the error
                // carries an empty one.
                var err = new DeleteError(Localizer.GetText("Ent_ServiceRequestItem"), string.Empty).CausedBy(ex);

                // If delete items fails, stop the deletion here and retunr a result.
                deleteResult.WithError(err).Log(AnalyticsName.DataDelete);
            }


            // If everything's OK, proceed
            if (deleteResult.IsSuccess)
            {
                // The request row is deleted before its header. If the header delete throws, the
                // request is already gone and the error is returned anyway.
                try
                {
                    // then try to delete service requests
                    await DataContext.IsdmServiceRequest.DeleteAllAsync(t => t.Id == serviceRequest.Id);

                    // then try to delete service request header
                    await DataContext.IsdmServiceRequestHeader.DeleteAllAsync(t => t.IsdmServiceRequestId == serviceRequest.Id);
                    return Result.Ok();
                }
                catch (Exception ex)
                {
                    var err = new DeleteError(Localizer.GetText("Ent_ServiceRequest"), serviceRequest.Id).CausedBy(ex);

                    // deleteResult holds no errors at this point, so the returned result carries
                    // only this DeleteError.
                    return deleteResult.WithError(err).Log(AnalyticsName.DataDelete);
                }
            }

            return deleteResult;
        }


        /// <summary>
        /// Deletes records directly from the database. Because of this, we can't revert this process if we want.
        /// </summary>
        /// <param name="serviceRequests"></param>
        /// <returns></returns>
        public async Task<Result<List<string>>> DeleteServiceRequestsAsync(ICollection<IServiceRequest> serviceRequests)
        {
            if (serviceRequests == null)
            {
                return Result.Fail<List<string>>(new Error(Localizer.GetText("Err_NoServiceReqToDelete")));
            }

            // deletedIds is the same list object as the result's value, so ids added in the loop
            // show up in the returned result.
            var deletedIds = new List<string>();
            var totalResult = Result.Ok(deletedIds);

            foreach (var serviceRequest in serviceRequests)
            {
                var res = await DeleteServiceRequestAsync(serviceRequest);

                // Only fully deleted requests are listed. A request whose deletion failed
                // contributes its errors instead, and the loop continues.
                if (res.IsSuccess)
                {
                    deletedIds.Add(serviceRequest.Id);
                }
                else
                {
                    totalResult.WithErrors(res.Errors);
                }

            }

            return totalResult;
        }


        /// <summary>
        /// Deletes records directly from the database. Because of this, we can't revert this process if we want.
        /// </summary>
        /// <param name="serviceRequestItem"></param>
        /// <returns></returns>
        public async Task<Result> DeleteServiceRequestItemAsync(IServiceRequestItem serviceRequestItem)
        {
            // An empty Id fails early. Otherwise the item is read by Id and that entity is passed
            // to DeleteAsync.
            if (serviceRequestItem == null || serviceRequestItem.Id.IsNullOrEmpty())
            {
                return Result.Fail(new RecordIsNullError(Localizer.GetText("Ent_ServiceRequestItem")));
            }

            try
            {
                var entity = await DataContext.IsdmServiceRequestItem.GetAsync(serviceRequestItem.Id);

                await DataContext.IsdmServiceRequestItem.DeleteAsync(entity);
                return Result.Ok();
            }
            catch (Exception ex)
            {
                var err = new DeleteError(Localizer.GetText("Ent_ServiceRequestItem"), serviceRequestItem.Id).CausedBy(ex);

                return Result.Fail(err).Log(AnalyticsName.DataDelete);
            }
        }

        #endregion

        #region Upsert Methods

        /// <summary>
        /// An empty Id selects insert and any other Id selects update. The store is not checked to
        /// confirm which case applies.
        /// </summary>
        public async Task<Result> UpsertServiceRequestAsync(IServiceRequest serviceRequest)
        {
            if (serviceRequest == null)
            {
                return Result.Fail(new RecordIsNullError(Localizer.GetText("Ent_ServiceRequest")));
            }

            if (serviceRequest.Id.IsNullOrEmpty())
            {
                // A new request needs the logged-in employee. If that lookup fails, its errors are
                // returned and nothing is saved or changed on the model.
                var employeeResult = await EmployeeService.GetLoggedEmployeeResult();

                if (employeeResult.IsFailed)
                {
                    return employeeResult.ToResult();
                }

                // Set the properties
                serviceRequest.Id = Guid.NewGuid().ToString();
                // These fields are set on the caller's model before the insert, so they stay set
                // even if the insert below throws.
                serviceRequest.EmployeeId = employeeResult.Value.Id;
                serviceRequest.CreatedDate = DateTimeOffset.Now;

                // Convert the model to DTO
                var dto = _ConvertToDtoServiceRequest(serviceRequest);
                
                try
                {
                    // For a new request, Id, GedmLocalId and GedmGlobalId all hold the same GUID,
                    // and GlobalId is set on both the DTO and the model.
                    dto.GedmGlobalId = serviceRequest.GlobalId = serviceRequest.Id;
                    var requestDto = await DataContext.IsdmServiceRequest.InsertAsync(dto);

                    // The header is inserted after the request and keyed by its Id. If the header
                    // insert throws, the request row stays and an InsertError is still returned.
                    await _CreateServiceRequestHeader(requestDto);
                    return Result.Ok();
                }
                catch (Exception ex)
                {
                    var err = new InsertError(Localizer.GetText("Ent_ServiceRequest")).CausedBy(ex);

                    return Result.Fail(err).Log(AnalyticsName.DataCreate);
                }
            }
            else
            {
                try
                {
                    // GedmLocalId is rebuilt from Id and GedmGlobalId from the model's GlobalId,
                    // so a model loaded from the store carries both already.
                    var dto = _ConvertToDtoServiceRequest(serviceRequest);

                    await DataContext.IsdmServiceRequest.UpdateAsync(dto);

                    // The header is looked up by request Id and only its timestamp changes. The
                    // request update has already run when this is called.
                    await _UpdateServiceRequestHeader(dto);
                    return Result.Ok();
                }
                catch (Exception ex)
                {
                    var err = new UpdateError(Localizer.GetText("Ent_ServiceRequest"), serviceRequest.Id).CausedBy(ex);

                    return Result.Fail(err).Log(AnalyticsName.DataSave);
                }

            }

        }


        /// <summary>
        /// Saves one item: an empty Id inserts a row and any other Id updates the row with that Id.
        /// </summary>
        public async Task<Result> UpsertServiceRequestItemAsync(IServiceRequestItem serviceRequestItem)
        {
            if (serviceRequestItem == null)
            {
                return Result.Fail(new RecordIsNullError(Localizer.GetText("Ent_ServiceRequestItem")));
            }

            if (serviceRequestItem.Id.IsNullOrEmpty())
            {
                try
                {
                    var newGuidString = Guid.NewGuid().ToString();

                    // One GUID serves as Id, local id and global id. A null Volume is stored as
                    // 0.0, and otherwise the decimal is converted to double, e.g. 2.5m becomes
                    // 2.5.
                    var entity = new ISdmServiceRequestItem
                    {
                        Id = newGuidString,
                        GedmLocalId = newGuidString,
                        GedmGlobalId = newGuidString,
                        GedmEntityType = "IsdmServiceRequestItem",
                        GedmName = serviceRequestItem.Name,
                        IndmNote = serviceRequestItem.Note,
                        IndmVolume = serviceRequestItem.Volume.HasValue ? Convert.ToDouble(serviceRequestItem.Volume) : 0.0,
                        IsdmServiceRequestId = serviceRequestItem.ServiceRequestId,
                        IsdmMaterialId = serviceRequestItem.IndmMaterialId,
                        IsdmVolumeUnitId = serviceRequestItem.IndmVolumeUnitId
                    };
                    await DataContext.IsdmServiceRequestItem.InsertAsync(entity);
                    return Result.Ok();
                }
                catch (Exception ex)
                {
                    var err = new InsertError(Localizer.GetText("Ent_ServiceRequestItem")).CausedBy(ex);

                    return Result.Fail(err).Log(AnalyticsName.DataCreate);
                }

            }
            else
            {
                try
                {
                    var entity = await DataContext.IsdmServiceRequestItem.GetAsync(x => x.Id == serviceRequestItem.Id);

                    // When no row matches, nothing is written but the call still returns Ok.
                    if (entity != null)
                    {
                        // Name is not copied on update. Only the note, the volume and the request,
                        // material and unit ids change.
                        entity.IndmNote = serviceRequestItem.Note;
                        entity.IndmVolume = serviceRequestItem.Volume.HasValue ? Convert.ToDouble(serviceRequestItem.Volume) : 0.0;
                        entity.IsdmServiceRequestId = serviceRequestItem.ServiceRequestId;
                        entity.IsdmMaterialId = serviceRequestItem.IndmMaterialId;
                        entity.IsdmVolumeUnitId = serviceRequestItem.IndmVolumeUnitId;

                        await DataContext.IsdmServiceRequestItem.UpdateAsync(entity);
                    }

                    return Result.Ok();
                }
                catch (Exception ex)
                {
                    var err = new UpdateError(Localizer.GetText("Ent_ServiceRequestItem"), serviceRequestItem.Id).CausedBy(ex);

                    return Result.Fail(err).Log(AnalyticsName.DataSave);
                }

            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Creates the service request header for the current main object (<see cref="ISdmServiceRequest"/>).
        /// </summary>
        /// <param name="request">The service request to create its header.</param>
        /// <returns>Returns the created <see cref="ISdmServiceRequestHeader"/>.</returns>
        private async Task<ISdmServiceRequestHeader> _CreateServiceRequestHeader(ISdmServiceRequest request)
        {
            // The header links to the request through IsdmServiceRequestId. Its operation and
            // association kinds start as NotSet and its timestamp as now.
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            var newGuid = Guid.NewGuid().ToString();

            var entity = new ISdmServiceRequestHeader
            {
                Id = newGuid,
                GedmLocalId = newGuid,
                GedmGlobalId = newGuid,
                GedmTimestamp = DateTimeOffset.Now,
                GedmEntityType = "IsdmServiceRequestHeader",
                IsdmServiceRequestId = request.Id,
                GedmOperation = GedmDataOperationKind.NotSet,
                GedmAssociationType = GedmAssociationType.NotSet
            };

            await DataContext.IsdmServiceRequestHeader.InsertAsync(entity);

            return entity;
        }


        /// <summary>
        /// Updates the timestamp of the service request header for the current main object (<see cref="ISdmServiceRequest"/>).
        /// </summary>
        /// <param name="request">The service request whose header is updated.</param>
        private async Task _UpdateServiceRequestHeader(ISdmServiceRequest request)
        {
            // If no header is found and GetAsync yields null, setting the timestamp throws and
            // UpsertServiceRequestAsync reports an UpdateError.
            var entity = await DataContext.IsdmServiceRequestHeader.GetAsync(t => t.IsdmServiceRequestId == request.Id);

            entity.GedmTimestamp = DateTimeOffset.Now;
            await DataContext.IsdmServiceRequestHeader.UpdateAsync(entity);
        }

        /// <summary>
        /// Converts the stored record, then fills display names from the preloaded lists, skipping
        /// each lookup whose key is empty. Orders are matched by Reference rather than Id, and
        /// customer and contact ids are both looked up in the same contacts list. A lookup with no
        /// match leaves the name null, and for orders the id as well.
        /// </summary>
        private IServiceRequest _GetServiceRequestFromDto(ISdmServiceRequest dto, List<ServiceOrder> orders, List<IServiceSystem> systems, List<IContact> contacts)
        {
            var sr = _ConvertToModelServiceRequest(dto);

            if (!sr.OrderReference.IsNullOrEmpty())
            {
                var order = orders.FirstOrDefault(x => x.Reference == sr.OrderReference);

                sr.OrderId = order?.Id;
                sr.OrderName = order?.Name;
            }

            if (!sr.CustomerId.IsNullOrEmpty())
            {
                var customer = contacts.FirstOrDefault(x => x.Id == sr.CustomerId);

                sr.CustomerName = customer?.ListDisplayName;
            }

            if (!sr.ContactId.IsNullOrEmpty())
            {
                var contact = contacts.FirstOrDefault(x => x.Id == sr.ContactId);

                sr.ContactName = contact?.ListDisplayName;
            }

            if (!sr.SystemId.IsNullOrEmpty())
            {
                var system = systems.FirstOrDefault(x => x.Id == sr.SystemId);

                sr.SystemName = system?.Name;
            }


            return sr;
        }


        /// <summary>
        /// Maps the model field by field to the stored shape. Here GedmLocalId always equals Id and
        /// GedmEntityType is a fixed type name.
        /// </summary>
        private ISdmServiceRequest _ConvertToDtoServiceRequest(IServiceRequest sr)
        {
            var dto =  new ISdmServiceRequest
            {
                Id = sr.Id,
                GedmLocalId = sr.Id,
                GedmGlobalId = sr.GlobalId,
                GedmEntityType = "IsdmServiceRequest",
                GedmName = sr.Name,
                IndmNote = sr.Note,
                IndmCreatedDate = sr.CreatedDate,
                IndmSentDate = sr.SentDate,
                IndmStatus = sr.Status,
                IndmReferenceOrder = sr.OrderReference,
                IsdmContactPersonId = sr.ContactId,
                IsdmCustomerId = sr.CustomerId,
                IsdmEmployeeId = sr.EmployeeId,
                IsdmSystemId = sr.SystemId,
            };

            return dto;
        }

        /// <summary>
        /// The reverse of _ConvertToDtoServiceRequest. GedmLocalId and GedmEntityType are not read
        /// back, and display names are filled in later by _GetServiceRequestFromDto.
        /// </summary>
        private IServiceRequest _ConvertToModelServiceRequest(ISdmServiceRequest dto)
        {
            return new Models.ServiceRequest.ServiceRequest
            {
                Id = dto.Id,
                GlobalId = dto.GedmGlobalId,
                Name = dto.GedmName,
                Note = dto.IndmNote,
                CreatedDate = dto.IndmCreatedDate,
                SentDate = dto.IndmSentDate,
                Status = dto.IndmStatus,
                OrderReference = dto.IndmReferenceOrder,
                ContactId = dto.IsdmContactPersonId,
                CustomerId = dto.IsdmCustomerId,
                EmployeeId = dto.IsdmEmployeeId,
                SystemId = dto.IsdmSystemId,
            };
        }


        /// <summary>
        /// Reference is the matched configuration material's GedmLocalId and VolumeUnit is the
        /// matched unit's GedmName, each N/A when nothing matches. The stored double goes back to
        /// decimal (2.5 becomes 2.5m), and a value outside decimal's range throws
        /// OverflowException, which GetServiceRequestItemsAsync reports as a LoadError.
        /// </summary>
        private IServiceRequestItem _ConvertToModelServiceRequestItem(ISdmServiceRequestItem entity, ICollection<IsdmConfigurationQuantityUnit> units, ICollection<ConfigurationMaterial> configurationMaterials)
        {
            var item = new ServiceRequestItem
            {
                Id = entity.Id,
                Name = entity.GedmName,
                Reference = configurationMaterials.FirstOrDefault(x => x.Id == entity.IsdmMaterialId)?.GedmLocalId ?? "N/A",
                ServiceRequestId = entity.IsdmServiceRequestId,
                Note = entity.IndmNote,
                IndmMaterialId = entity.IsdmMaterialId,
                IndmVolumeUnitId = entity.IsdmVolumeUnitId,
                Volume = Convert.ToDecimal(entity.IndmVolume),
                VolumeUnit = units.FirstOrDefault(x => x.Id == entity.IsdmVolumeUnitId)?.GedmName ?? "N/A"
            };

            return item;
        }


        #endregion

        #region Counters


        public async Task<int> GetAttachmentsCountAsync(IServiceRequest serviceRequest)
        {
            // Returns 0 both for a null request and for an Id that IsNullOrWhiteSpace accepts.
            // With a null request the ?. yields null, and null != false is true.
            if (serviceRequest?.Id.IsNullOrWhiteSpace() != false)
            {
                return 0;
            }

            try
            {
                // Counts by loading every attachment of the request. Any exception is swallowed
                // and reported as 0, so callers cannot tell a failure from an empty list.
                var count = await AttachmentService.GetAttachmentsAsync(serviceRequest);
                return count?.Count ?? 0;
            }
            catch
            {
                // In any case return 0
            }

            return 0;
        }


        public async Task<int> GetActivitiesCountAsync(IServiceRequest serviceRequest)
        {
            if (serviceRequest?.Id.IsNullOrWhiteSpace() != false)
            {
                return 0;
            }

            try
            {
                // Counts the activities whose IndmServiceRequestId matches by loading them all,
                // with the same guard and the same 0 on failure.
                var count = await DataContext.IsdmActivity.GetAllAsync(x => x.IndmServiceRequestId == serviceRequest.Id);
                return count?.Count ?? 0;
            }
            catch
            {
                // In any case return 0
            }

            return 0;
        }


        public async Task<int> GetItemsCountAsync(IServiceRequest serviceRequest)
        {
            if (serviceRequest?.Id.IsNullOrWhiteSpace() != false)
            {
                return 0;
            }

            try
            {
                // Same counting pattern for items. SendServiceRequestAsync compares this value
                // against 1.
                var count = await DataContext.IsdmServiceRequestItem.GetAllAsync(x => x.IsdmServiceRequestId == serviceRequest.Id);
                return count?.Count ?? 0;
            }
            catch
            {
                // In any case return 0
            }

            return 0;
        }
        #endregion


        /// <summary>
        /// Sends the requests still in Created status that are tied to a task's order, but only
        /// when no activity on that order is Created or Started.
        /// </summary>
        public async Task<Result> SendServiceRequestsAsync(IMyTask myTaskItem)
        {
            if (myTaskItem == null)
            {
                return Result.Fail(new Error(Localizer.GetText("Err_UnknownError")));
            }

            // A task without an order reference has nothing to send, which counts as success.
            if (myTaskItem.OrderReference.IsNullOrWhiteSpace())
            {
                return Result.Ok();
            }

            var activities = (await DataContext.MyTaskDataView.GetAllAsync(x => x.OrderReference == myTaskItem.OrderReference)).ToList();

            // While any activity on the order is still Created or Started, nothing is sent and Ok
            // is returned.
            if (activities.Any(x => x.Status == IndmConfirmationStatus.Created || x.Status == IndmConfirmationStatus.Started))
            {
                return Result.Ok();
            }

            // Send all service requests of the item
            var entities = await DataContext.IsdmServiceRequest.GetAllAsync(x => x.IndmReferenceOrder == myTaskItem.OrderReference && x.IndmStatus == IndmServiceRequestStatus.Created);
            // Only requests in Created status are picked, so requests already Sent are not sent
            // again.
            var ens = entities.ToList();

            if (ens.Any())
            {
                // Get all the information that is needed to get the model from the dto
                var orders = await OrderService.GetServiceOrders();
                var contacts = await ContactService.GetContactsAsync();
                var systems = await SystemService.GetServiceSystems();

                var models = new List<IServiceRequest>();

                // Each record is converted with the same lookup lists, as in
                // GetServiceRequestsAsync.
                foreach (var requestDto in ens)
                {
                    var sr = _GetServiceRequestFromDto(requestDto, orders, systems, contacts);
                    models.Add(sr);
                }

                // Send Requests
                var result = await SendServiceRequestsAsync(models, false);

                // The batch result carries every per-request error. The false passed above still
                // runs one item sync inside SendServiceRequestsAsync, with forceSettings false.
                return result;
            }

            return Result.Ok();
        }


        #region Synchronization

        /// <summary>
        /// The request, header and item tables sync only when CanSyncAsync allows it for
        /// forceSettings, and each of those syncs is then called with true. Attachments sync on
        /// every call, with forceSettings for both arguments.
        /// </summary>
        public async Task SynchronizeAsync(bool forceSettings = false)
        {
            if (await DataContext.IsdmServiceRequest.CanSyncAsync(forceSettings))
            {
                await DataContext.IsdmServiceRequest.SyncAsync(true);
                await DataContext.IsdmServiceRequestHeader.SyncAsync(true);

                await SynchronizeServiceRequestItems(true);
            }

            await AttachmentService.SyncAttachmentsAsync(forceSettings, forceSettings);
            // Published after the attachment sync completes, with a null payload, so subscribers
            // receive no details.
            EventAggregator.GetEvent<AttachmentsSyncedEvent>().Publish(null);
        }


        /// <summary>
        /// A thin wrapper that the send methods also call, so item sync runs there without the
        /// CanSyncAsync check that SynchronizeAsync applies.
        /// </summary>
        public async Task SynchronizeServiceRequestItems(bool forceSettings = false)
        {
            await DataContext.IsdmServiceRequestItem.SyncAsync(forceSettings);
        }
        #endregion
        #endregion
    }
}
