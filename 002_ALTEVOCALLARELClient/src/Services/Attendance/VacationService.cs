/*
 * Turns stored vacation request records into vacation objects and back, and checks them before
 * they are saved or sent. Each read goes through the data context's request table. For each
 * record, its vacation type is fetched separately and its duration is computed by GetDuration. A
 * new request is written together with a header record that carries the request's id, an update
 * refreshes that header's timestamp, and a delete removes both. Send and cancel change the
 * vacation's state, save it through UpsertVacationAsync, and put the old state back on the object
 * if saving fails. Most failures come back as Result errors with localized text rather than as
 * exceptions.
 */
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Attendance;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.Attendance;
using ALTEVO.CALLAREL.Client.Models.BaseErrors;
using WELDAVIK.DataModel.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Enums.VacationRequest;
using WELDAVIK.DataModel.VacationRequest.VacationRequest.Indm;
using WELDAVIK.DataModel.VacationRequest.VacationRequest.Isdm;
using FluentResults;
using Microsoft.Extensions.Logging;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Services.Attendance
{
	public class VacationService : IVacationService
	{
		private ILocalizer Localizer { get; }

		private IAppDataContext DataContext { get; }

		private IEmployeeService EmployeeService { get; }

		/// <summary>
		/// Supplies the base unit that GetDuration switches on.
		/// </summary>
		private IVacationSettings VacationSettings { get; }

		public VacationService(ILocalizer localizer, IAppDataContext dataContext, IEmployeeService employeeService, IVacationSettings vacationSettings)
		{
			// All four dependencies are required, and a null one throws at construction.
			Localizer = localizer ?? throw new ArgumentNullException(nameof(localizer));
			DataContext = dataContext ?? throw new ArgumentNullException(nameof(dataContext));
			EmployeeService = employeeService ?? throw new ArgumentNullException(nameof(employeeService));
			VacationSettings = vacationSettings ?? throw new ArgumentNullException(nameof(vacationSettings));
		}

		/// <summary>
		/// Builds a vacation for the logged-in employee covering today as a full day in the Created
		/// state, without writing anything to storage. If the employee lookup fails, its errors are
		/// attached as the cause of a logged create error.
		/// </summary>
		public async Task<Result<IVacation>> CreateVacationAsync()
		{
			var loggedEmployeeResult = await EmployeeService.GetLoggedEmployeeResult();
			if (loggedEmployeeResult.IsSuccess)
			{
				return Result.Ok<IVacation>(new Vacation
				{
					Start = DateTimeOffset.Now.Date,
					End = DateTimeOffset.Now.Date,
					DurationType = IndmDurationType.Allday,
					EmployeeId = loggedEmployeeResult.Value.Id,
					State = IndmVacationRequestState.Created
				});
			}
			else
			{
				return Result
					.Fail(new CreateError(Localizer.GetText("Ent_Vacation")).CausedBy(loggedEmployeeResult.Errors))
					.Log(AnalyticsName.DataCreate, LogLevel.Information);
			}
		}

		/// <summary>
		/// Throws on a null or empty id. The stored record comes back with its vacation type and
		/// duration filled in.
		/// </summary>
		public async Task<IVacation> GetVacationAsync(string id)
		{
			if (id.IsNullOrEmpty()) throw new ArgumentNullException(nameof(id));

			var isdmVacationRequest = await DataContext.IsdmVacationRequest.GetAsync(id);
			return await _ConvertToVacationAsync(isdmVacationRequest);
		}

		/// <summary>
		/// Converts each stored request in turn, and each one makes its own vacation-type lookup.
		/// </summary>
		public async Task<List<IVacation>> GetVacationsAsync()
		{
			var vacationRequests = await DataContext.IsdmVacationRequest.GetAllAsync();
			var result = new List<IVacation>();
			foreach (var request in vacationRequests)
			{
				var vacation = await _ConvertToVacationAsync(request);
				if (vacation != null) result.Add(vacation);
			}
			return result;
		}

		/// <summary>
		/// Returns the configured types sorted by name, with null entries dropped. A null or empty
		/// table gives a failure with a localized message, and any exception is wrapped in a logged
		/// load error.
		/// </summary>
		public async Task<Result<List<IVacationType>>> GetVacationTypesAsync()
		{
			try
			{
				var vacationTypes = await DataContext.IsdmConfigurationVacationType.GetAllAsync();
				if (vacationTypes.IsNullOrEmpty())
					return Result.Fail<List<IVacationType>>(Localizer.GetText("Msg_VacationTypesNotConfigured"));

				var result = new List<IVacationType>();
				foreach (var itm in vacationTypes.OrderBy(t => t.GedmName))
				{
					var vacationType = _ConvertToVacationType(itm);
					if (vacationType != null) result.Add(vacationType);
				}

				return Result.Ok(result);
			}
			catch (Exception e)
			{
				return Result
					.Fail<List<IVacationType>>(new LoadDataError(Localizer.GetText("Ent_VacationTypes")).CausedBy(e))
					.Log(AnalyticsName.DataLoad, LogLevel.Information);
			}
		}

		/// <summary>
		/// Counts calendar days inclusively. A start on the 3rd and an end on the 5th gives (5 − 3)
		/// + 1 = 3, and a single day gives 1. The result depends only on the two dates: Day and
		/// HalfDay units are handled alike, and any other unit throws.
		/// </summary>
		public double GetDuration(DateTime startDate, DateTime endDate, IndmDurationType durationType)
		{
			switch (VacationSettings.BaseVacationUnit)
			{
				case VacationMinimalDurationUnit.Day:
				case VacationMinimalDurationUnit.HalfDay:
					return (endDate - startDate).TotalDays + 1;
				default:
					throw new UnexpectedEnumValueException<VacationMinimalDurationUnit>(VacationSettings.BaseVacationUnit);
			}
		}

		/// <summary>
		/// Passes only the date parts, so times of day do not change the count.
		/// </summary>
		public double GetDuration(IVacation vacation)
		{
			return GetDuration(vacation.Start.Date, vacation.End.Date, vacation.DurationType);
		}

		/// <summary>
		/// Only an editable vacation is deleted; otherwise a delete-denied error is returned and
		/// storage is left as it is. The request row is removed first, then its header, which is
		/// matched by request id.
		/// </summary>
		public async Task<Result> DeleteVacationAsync(IVacation vacation)
		{
			if (vacation.CanEdit)
			{
				try
				{
					await DataContext.IsdmVacationRequest.DeleteAllAsync(t => t.Id == vacation.Id);
					await DataContext.IsdmVacationRequestHeader.DeleteAllAsync(t => t.IsdmVacationRequestId == vacation.Id);
					return Result.Ok();
				}
				catch (Exception e)
				{
					return Result
						.Fail(new DeleteError(Localizer.GetText("Ent_Vacation"), vacation.Id).CausedBy(e))
						.Log(AnalyticsName.DataDelete, LogLevel.Information);
				}
			}
			else
			{
				return Result.Fail(new DeleteDeniedError(Localizer.GetText("Ent_Vacation")));
			}
		}

		/// <summary>
		/// Sending needs the Created state and no overlap with another active request. The state
		/// check runs first, so its message is the one returned when both checks fail.
		/// </summary>
		public async Task<Result> CanSendToApprove(IVacation vacation)
		{
			if (vacation.State != IndmVacationRequestState.Created)
				return Result.Fail(new Error(Localizer.GetText("Err_VacationCantSend")));
			if (await IsOverlapping(vacation))
				return Result.Fail(new Error(Localizer.GetText("Err_VacationOverlapping")));
			return Result.Ok();
		}

		/// <summary>
		/// Saving checks only for overlap, not for state.
		/// </summary>
		public async Task<Result> CanSave(IVacation vacation)
		{
			if (await IsOverlapping(vacation))
				return Result.Fail(new Error(Localizer.GetText("Err_VacationOverlapping")));
			return Result.Ok();
		}

		public async Task<Result> SendVacationRequestAsync(IVacation vacation)
		{
			var canSend = await CanSendToApprove(vacation);

			if (canSend.IsFailed)
				return canSend;

			// The previous state is kept so the in-memory object can be set back when the save
			// fails.
			var backupState = vacation.State;

			vacation.State = IndmVacationRequestState.Sent;
			var result = await UpsertVacationAsync(vacation);
			if (result.IsFailed) vacation.State = backupState; //restore state if not success
			return result;
		}

		public async Task<Result> SendVacationCancelRequestAsync(IVacation vacation)
		{
			// The vacation's own CanCancel flag decides, and no overlap check is made here.
			if (!vacation.CanCancel)
				return Result.Fail(new Error(Localizer.GetText("Err_VacationCantCancel")));

			var backupState = vacation.State;

			vacation.State = IndmVacationRequestState.CancelRequested;
			var result = await UpsertVacationAsync(vacation);
			if (result.IsFailed) vacation.State = backupState; //restore state if not success
			return result;
		}

		/// <summary>
		/// An empty Id means a new record: the request and its header are inserted, and the
		/// generated id is written back to the vacation. Otherwise the stored request is
		/// overwritten field by field from the vacation. In both cases Duration is recomputed only
		/// when the save succeeds.
		/// </summary>
		public async Task<Result> UpsertVacationAsync(IVacation vacation)
		{
			if (vacation == null)
				throw new ArgumentNullException(nameof(vacation));

			if (vacation.Id.IsNullOrEmpty())
			{
				try
				{
					IsdmVacationRequest newVacationRequest = await _CreateIsdmVacationRequest(vacation);
					if (newVacationRequest == null)
						return Result.Fail(new InsertError(Localizer.GetText("Ent_Vacation"))).Log(AnalyticsName.DataCreate, LogLevel.Information);

					vacation.Id = newVacationRequest.Id;
					vacation.Duration = GetDuration(vacation);
					return Result.Ok();
				}
				catch (Exception e)
				{
					return Result
						.Fail(new InsertError(Localizer.GetText("Ent_Vacation")).CausedBy(e))
						.Log(AnalyticsName.DataCreate, LogLevel.Information);
				}
			}
			else
			{
				try
				{
					var vacationRequest = await DataContext.IsdmVacationRequest.GetAsync(vacation.Id);
					vacationRequest.IndmStart = vacation.Start;
					vacationRequest.IndmEnd = vacation.End;
					vacationRequest.IndmVacationAddress = vacation.Address;
					vacationRequest.IndmVacationReason = vacation.Reason;
					vacationRequest.IndmRequestState = vacation.State;
					vacationRequest.IndmDurationType = vacation.DurationType;
					vacationRequest.IsdmEmployeeId = vacation.EmployeeId;
					vacationRequest.IsdmVacationTypeId = vacation.VacationType?.Id;
					await DataContext.IsdmVacationRequest.UpdateAsync(vacationRequest);

					// Each update also stamps the linked header with the current time.
					var header = await DataContext.IsdmVacationRequestHeader.GetAsync(t => t.IsdmVacationRequestId == vacationRequest.Id);
					header.GedmTimestamp = DateTimeOffset.Now;
					await DataContext.IsdmVacationRequestHeader.UpdateAsync(header);

					vacation.Duration = GetDuration(vacation);
					return Result.Ok();
				}
				catch (Exception e)
				{
					return Result
						.Fail(new UpdateError(Localizer.GetText("Ent_Vacation"), vacation.Id).CausedBy(e))
						.Log(AnalyticsName.DataSave, LogLevel.Information);
				}
			}
		}

		/// <summary>
		/// Headers are synced before requests, and a failure in either step is returned as a logged
		/// error.
		/// </summary>
		public async Task<Result> Synchronize(bool forceSync = false)
		{
			try
			{
				await DataContext.IsdmVacationRequestHeader.SyncAsync(forceSync);
				await DataContext.IsdmVacationRequest.SyncAsync(forceSync);
				return Result.Ok();
			}
			catch (Exception e)
			{
				return Result
					.Fail(new Error("Failed to sync vacation requests").CausedBy(e))
					.Log(AnalyticsName.Sync, LogLevel.Information);
			}
		}

		public async Task<bool> IsOverlapping(IVacation vacation)
		{
			return await IsOverlapping(vacation.Id, vacation.DurationType, vacation.Start.Date, vacation.End.Date);
		}

		/// <summary>
		/// Only requests that are Approved, Created, Sent or CancelRequested count. The request
		/// with the given id is skipped, so a vacation is not compared with itself. When the dates
		/// meet, equal duration types overlap, Morning against Afternoon (either way round) does
		/// not, and any other pairing does. For example, a new Afternoon on the 4th against a
		/// stored Morning on the 4th is passed over, while an Allday on the 4th against that
		/// Morning returns true.
		/// </summary>
		public async Task<bool> IsOverlapping(string vacationId, IndmDurationType durationType, DateTime start, DateTime end)
		{
			var vacations = (await DataContext.IsdmVacationRequest.GetAllAsync()).Where(t =>
				t.IndmRequestState == IndmVacationRequestState.Approved ||
				t.IndmRequestState == IndmVacationRequestState.Created ||
				t.IndmRequestState == IndmVacationRequestState.Sent ||
				t.IndmRequestState == IndmVacationRequestState.CancelRequested);

			var range = new DateTimeRange(start, end);
			if (!vacations.IsNullOrEmpty())
			{
				foreach (var v in vacations)
				{
					if (v.Id != vacationId)
					{
						var vRange = new DateTimeRange(v.IndmStart.Date, v.IndmEnd.Date);
						if (range.Intersects(vRange))
						{
							if (durationType == v.IndmDurationType) return true;
							else if (durationType == IndmDurationType.Morning && v.IndmDurationType == IndmDurationType.Afternoon) continue;
							else if (durationType == IndmDurationType.Afternoon && v.IndmDurationType == IndmDurationType.Morning) continue;
							else return true;
						}
					}
				}
			}
			return false;
		}

		#region Private Methods

		/// <summary>
		/// One new GUID serves as the id, local id and global id. The request is inserted and read
		/// back, then given a header. If the header cannot be read back, the request is deleted
		/// again and null is returned, so a request is not handed back without its header.
		/// </summary>
		private async Task<IsdmVacationRequest> _CreateIsdmVacationRequest(IVacation vacation)
		{
			var newId = Guid.NewGuid().ToString();

			var isdmVacationRequest = new IsdmVacationRequest
			{
				Id = newId,
				GedmLocalId = newId,
				GedmGlobalId = newId,
				IndmStart = vacation.Start,
				IndmEnd = vacation.End,
				IndmVacationAddress = vacation.Address,
				IndmVacationReason = vacation.Reason,
				IndmRequestState = vacation.State,
				IndmDurationType = vacation.DurationType,
				IsdmEmployeeId = vacation.EmployeeId,
				IsdmVacationTypeId = vacation.VacationType?.Id,
			};

			await DataContext.IsdmVacationRequest.InsertAsync(isdmVacationRequest);
			await Task.Delay(50);

			var newVacationRequest = await DataContext.IsdmVacationRequest.GetAsync(newId);
			if (newVacationRequest == null)
				return null;

			await Task.Delay(50);
			var newHeader = await _CreateVacationHeader(newVacationRequest);
			if (newHeader == null)
			{
				await DataContext.IsdmVacationRequest.DeleteAsync(newVacationRequest);
				return null;
			}

			return newVacationRequest;
		}

		/// <summary>
		/// The header points to the request by its id and marks the operation as a create. The
		/// header is read back after insert, and a null from that read tells the caller the header
		/// is missing.
		/// </summary>
		private async Task<IsdmVacationRequestHeader> _CreateVacationHeader(IsdmVacationRequest vacationRequest)
		{
			string newId = Guid.NewGuid().ToString();
			var isdmVacationRequestHeader = new IsdmVacationRequestHeader
			{
				Id = newId,
				GedmLocalId = newId,
				GedmGlobalId = newId,
				GedmTimestamp = DateTimeOffset.Now,
				IsdmVacationRequestId = vacationRequest.Id,
				GedmOperation = WELDAVIK.DataModel.Domain.Data.GedmDataOperationKind.C,
				GedmAssociationType = WELDAVIK.DataModel.Domain.Data.GedmAssociationType.NotSet
			};
			await DataContext.IsdmVacationRequestHeader.InsertAsync(isdmVacationRequestHeader);
			await Task.Delay(50);
			return await DataContext.IsdmVacationRequestHeader.GetAsync(newId);
		}

		/// <summary>
		/// Start and End are kept as stored. Duration is calculated from these dates.
		/// </summary>
		private async Task<IVacation> _ConvertToVacationAsync(IsdmVacationRequest isdmVacation)
		{
			if (isdmVacation == null) throw new ArgumentNullException(nameof(isdmVacation));

			var vacation = new Vacation
			{
				Id = isdmVacation.Id,
				Start = isdmVacation.IndmStart,
				End = isdmVacation.IndmEnd,
				Address = isdmVacation.IndmVacationAddress,
				Reason = isdmVacation.IndmVacationReason,
				DurationType = isdmVacation.IndmDurationType,
				State = isdmVacation.IndmRequestState,
				VacationType = await _GetVacationTypeAsync(isdmVacation.IsdmVacationTypeId),
				EmployeeId = isdmVacation.IsdmEmployeeId,
			};
			vacation.Duration = GetDuration(vacation);
			return vacation;
		}

		/// <summary>
		/// Only the name and id are carried over. Null input gives null, which the list loader
		/// skips and the request converter stores as no type.
		/// </summary>
		private IVacationType _ConvertToVacationType(IsdmConfigurationVacationType isdmConfigurationVacationType)
		{
			if (isdmConfigurationVacationType == null) return null;

			return new VacationType { Name = isdmConfigurationVacationType.GedmName, Id = isdmConfigurationVacationType.Id };
		}

		private async Task<IVacationType> _GetVacationTypeAsync(string vacationTypeId)
		{
			var vacationType = await DataContext.IsdmConfigurationVacationType.GetAsync(vacationTypeId);
			return _ConvertToVacationType(vacationType);
		}

		#endregion

	}
}
