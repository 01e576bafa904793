/*
 * Moves service requests for version 2.32.0 from the local tables into the Isdm tables.
 * InitDataContextAsync first brings up AppDataContext_2_32. UpgradeLastAsync then resets the
 * service request sort group to its defaults and walks every LocalServiceRequest. For each one it
 * inserts a new IsdmServiceRequest, copies its items, re-points its attachments, adds an empty
 * header and moves its activity. Each new row gets its id from the request created first, so the
 * helpers must run after _CreateServiceRequest. UpgradeFirstAsync does nothing.
 */
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.DataModelLocal;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models.BaseErrors;
using ALTEVO.CALLAREL.Client.Services.Infrastructure;
using WELDAVIK.DataModel.ServiceRequest.ServiceRequest.Isdm;
using FluentResults;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;
using Prism.DryIoc;
using Prism.Ioc;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Upgrade
{
    public class U2_32_000 : IUpgradeProvider
    {
        #region Private properties
        private IAppDataContext _dataContext { get; }
        private IEmployeeService _employeeService { get; }
        private ILocalizer _localizer { get; }
        private ISortSettings SortSettings { get; }
        #endregion

        #region Constructor
        /// <summary>
        /// dataContext, employeeService and localizer each go through Ensure.NotNull, and the value
        /// it returns is the one stored. sortSettings is stored as given.
        /// </summary>
        public U2_32_000(ISortSettings sortSettings, IAppDataContext dataContext, IEmployeeService employeeService, ILocalizer localizer)
        {
            SortSettings = sortSettings;

            _dataContext = Ensure.NotNull(dataContext);
            _employeeService = Ensure.NotNull(employeeService);
            _localizer = Ensure.NotNull(localizer);
        }
        #endregion

        #region Public Methods
        public VersionCode ValidFor => new VersionCode(2, 32, 0);
        #endregion

        /// <summary>
        /// Resolves AppDataContext_2_32 from the Prism container and initializes it. Any failure
        /// comes back as a failed Result holding an InitDataContextError for 2.32.0, logged at
        /// Information level, instead of being thrown.
        /// </summary>
        public async Task<Result> InitDataContextAsync()
        {
            try
            {
                var newContext = PrismApplication.Current.Container.Resolve<AppDataContext_2_32>();
                await newContext.InitializeContextAsync();
                return Result.Ok();
            }
            catch (System.Exception ex)
            {
                return Result.Fail(new InitDataContextError(ValidFor)
                    .CausedBy(ex))
                        .Log(AnalyticsName.Upgrade, LogLevel.Information);
            }
        }

        /// <summary>
        /// Nothing runs before the data context is ready.
        /// </summary>
        public Task UpgradeFirstAsync()
        {
            return Task.CompletedTask;
        }

        #region Migrate to service request from sqlite
        /// <summary>
        /// Restoring the sort defaults comes before the data work, so it happens even if a request
        /// later fails to migrate and the exception stops the loop.
        /// </summary>
        public async Task UpgradeLastAsync()
        {
            //Update sorting options
            SortSettings.RestoreDefaults(PredefinedSortGroup.SortGroupServiceRequestsId);

            //Migrate sqlite service requests started
            var serviceRequests = await _dataContext.LocalServiceRequest.GetAllAsync();
            // For each request the order is request, items, attachments, header, then activity.
            // Every later step needs newServiceRequest.Id, and steps that read old rows still
            // filter on serviceRequest.Id. The LocalServiceRequest rows themselves are not deleted
            // here.
            foreach (var serviceRequest in serviceRequests)
            {
                var newServiceRequest = await _CreateServiceRequest(serviceRequest);
                var serviceRequestItems = await _CreateServiceRequestItems(serviceRequest, newServiceRequest);
                await _CreateServiceRequestAttachments(serviceRequest, newServiceRequest);
                var serviceRequestHeaders = await _CreateServiceRequestHeader(newServiceRequest);

                // Failures inside _UpdateActivitiesAsync are already logged and wrapped in the
                // returned Result, so the loop goes on to the next request whatever that Result
                // holds.
                var updateActivitiesAsync = await _UpdateActivitiesAsync(serviceRequest.Id, newServiceRequest.Id);
            }
            //Migrate sqlite service requests completed
        }

        /// <summary>
        /// Builds the new request from the local one. Name, note, reference, contact, customer and
        /// system carry over, and TimeStamp becomes the created date. Status is always Created.
        /// IsdmEmployeeId comes from the logged-in employee and is null when GetLoggedEmployee
        /// returns null.
        /// </summary>
        private async Task<IsdmServiceRequest> _CreateServiceRequest(LocalServiceRequest serviceRequest)
        {
            if (serviceRequest == null)
                throw new ArgumentNullException(nameof(serviceRequest));

            // The same fresh GUID string serves as both Id and GedmLocalId, so the two match on
            // every migrated row.
            var newId = Guid.NewGuid().ToString();
            var loggedEmployee = await _employeeService.GetLoggedEmployee();
            var isdmServiceRequest = new IsdmServiceRequest
            {
                Id = newId,
                GedmLocalId = newId,
                GedmEntityType = nameof(IsdmServiceRequest),
                GedmName = serviceRequest.Name,
                IndmNote = serviceRequest.Note,
                IndmReferenceOrder = serviceRequest.Reference,
                IsdmContactPersonId = serviceRequest.ContactId,
                IsdmCustomerId = serviceRequest.CustomerId,
                IsdmEmployeeId = loggedEmployee?.Id,
                IsdmSystemId = serviceRequest.SystemId,
                IndmStatus = WELDAVIK.DataModel.Enums.ServiceRequest.IndmServiceRequestStatus.Created,
                IndmCreatedDate = serviceRequest.TimeStamp
            };

            // The request is inserted before it is returned, so the items, header and activity
            // created afterwards point at a row that already exists.
            await _dataContext.IsdmServiceRequest.InsertAsync(isdmServiceRequest);

            return isdmServiceRequest;
        }

        /// <summary>
        /// Creates one IsdmServiceRequestItem for each LocalServiceRequestItem of the old request
        /// and returns them in the order they were read. An old request with no items yields an
        /// empty list.
        /// </summary>
        private async Task<List<IsdmServiceRequestItem>> _CreateServiceRequestItems(LocalServiceRequest serviceRequest, IsdmServiceRequest request)
        {
            if (serviceRequest == null)
                throw new ArgumentNullException(nameof(serviceRequest));
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            var result = new List<IsdmServiceRequestItem>();

            // Items are looked up by the old local id, because the new request id exists only in
            // the Isdm tables.
            var oldItems = (await _dataContext.LocalServiceRequestItem.GetAllAsync(x => x.ServiceRequestId == serviceRequest.Id)).ToList();
            foreach (var oldItem in oldItems)
            {
                try
                {
                    var checkDoubleConversion = Convert.ToDouble(oldItem.Volume);
                }
                catch
                {
                    
                }

                var newId = Guid.NewGuid().ToString();
                var isdmServiceRequestItem = new IsdmServiceRequestItem
                {
                    Id = newId,
                    GedmLocalId = newId,
                    GedmEntityType = nameof(IsdmServiceRequestItem),
                    GedmName = oldItem.Name,
                    IndmNote = oldItem.Note,
                    IndmVolume = oldItem.Volume is { } ? Convert.ToDouble(oldItem.Volume) : 0,
                    IsdmServiceRequestId = request.Id,
                    IsdmMaterialId = oldItem.MaterialId,
                    IsdmVolumeUnitId = oldItem.VolumeUnitId,
                };

                await _dataContext.IsdmServiceRequestItem.InsertAsync(isdmServiceRequestItem);

                result.Add(isdmServiceRequestItem);
            }
            return result;
        }

        /// <summary>
        /// No attachment is copied. The existing LocalServiceRequestAttachment rows of the old
        /// request are updated in place to carry the new request id.
        /// </summary>
        private async Task _CreateServiceRequestAttachments(LocalServiceRequest localRequest, IsdmServiceRequest request)
        {
            if (localRequest == null)
                throw new ArgumentNullException(nameof(localRequest));
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            // The rows are selected by the old id before any of them is changed. If the list were
            // read after the loop had run, the updated rows would no longer match this filter.
            var oldAttachments = (await _dataContext.LocalServiceRequestAttachment.GetAllAsync(x => x.ServiceRequestId == localRequest.Id)).ToList();
            foreach (var oldAttachment in oldAttachments)
            {
                oldAttachment.ServiceRequestId = request.Id;
                oldAttachment.CloudStatus = AttachmentCloudStatus.ToUpload;
                //WARN: Setting the status to ToUpload will ensure a cloud upload of attachments at the next REPLICATE. Make sure all attachments migrate
                await _dataContext.LocalServiceRequestAttachment.UpdateAsync(oldAttachment);
            }
        }

        /// <summary>
        /// Adds exactly one header per migrated request. It holds only its own ids, the entity type
        /// and the link to the new request.
        /// </summary>
        private async Task<IsdmServiceRequestHeader> _CreateServiceRequestHeader(IsdmServiceRequest request)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            //Put any items as service request header.
            var newId = Guid.NewGuid().ToString();
            var isdmServiceRequestHeader = new IsdmServiceRequestHeader
            {
                Id = newId,
                GedmLocalId = newId,
                GedmEntityType = nameof(IsdmServiceRequestHeader),
                IsdmServiceRequestId = request.Id
            };

            await _dataContext.IsdmServiceRequestHeader.InsertAsync(isdmServiceRequestHeader);

            return isdmServiceRequestHeader;
        }

        /// <summary>
        /// Moves the activity of the old request onto the new one. GetAsync yields a single
        /// activity. When none matches, nothing is written and the result is still Ok.
        /// </summary>
        private async Task<Result> _UpdateActivitiesAsync(string oldServiceRequestId, string newServiceRequestId)
        {
            //One service request has one activitiy
            string activityId = string.Empty;
            try
            {
                var oldActivities = await _dataContext.IsdmActivity.GetAsync(t => t.IndmServiceRequestId == oldServiceRequestId);
                if (oldActivities is not null)
                {
                    // The id is captured before the update so that a failed update can report
                    // which activity it was. If the lookup itself throws, the error carries an
                    // empty id.
                    activityId = oldActivities.Id;
                    oldActivities.IndmServiceRequestId = newServiceRequestId;
                    await _dataContext.IsdmActivity.UpdateAsync(oldActivities);
                }
                return Result.Ok();
            }
            catch (System.Exception ex)
            {
                // The error names the entity by the localized "Ent_Activity" text and is logged
                // under DataSave at Information level.
                return Result.Fail(new UpdateError(_localizer.GetText("Ent_Activity"), activityId)
                    .CausedBy(ex)).Log(AnalyticsName.DataSave, LogLevel.Information);
            }
        }
        #endregion
    }
}
