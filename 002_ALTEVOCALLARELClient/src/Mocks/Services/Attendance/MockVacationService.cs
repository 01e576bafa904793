/*
 * Holds vacation requests and vacation types in in-memory lists filled by the constructor, and
 * implements the vacation service over them, returning FluentResults results for operations that
 * can fail. Seven requests for the logged-in employee are dated relative to the current UTC time,
 * and each gets its Duration from GetDuration. Sending a request, or asking to cancel one, first
 * checks whether that is allowed, then changes the state and saves through UpsertVacationAsync,
 * restoring the old state if the save fails. Saving and sending share IsOverlapping. It compares
 * the date ranges of other requests in the Created, Sent or Approved state, and lets a morning
 * half day and an afternoon half day on the same dates coexist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Attendance;
using ALTEVO.CALLAREL.Client.Models.Attendance;
using FluentResults;

namespace ALTEVO.CALLAREL.Client.Mocks.Services.Attendance
{
    public class MockVacationService : IVacationService
    {
        private ILocalizer Localizer { get; }

        public MockVacationService(ILocalizer localizer)
        {
            // Only the localizer is null-checked; it supplies the text of every failure returned
            // by the validation methods.
            Localizer = localizer ?? throw new ArgumentNullException(nameof(localizer));
            // Types must exist before the requests are built, because each request looks up its
            // type by id with First, which throws if the list is missing or lacks that id.
            _CreateVacationTypes();
            _CreateData();
        }

        /// <summary>
        /// Both lists are shared by every method and are returned directly by the getters, so
        /// callers see and can change the live data.
        /// </summary>
        private List<IVacation> Vacations;
        private List<IVacationType> VacationTypes;

        private void _CreateVacationTypes()
        {
            VacationTypes = new List<IVacationType>();
            VacationTypes.AddRange(
                new List<IVacationType>
                {
                    new VacationType { Name = "Vacation", Id = "vt1" },
                    new VacationType { Name = "Paid leave", Id = "vt2" },
                    new VacationType { Name = "Unpaid vacation", Id = "vt3" },
                    new VacationType { Name = "Compensatory time off", Id = "vt4" },
                });
        }

        /// <summary>
        /// Each Duration is computed from the calendar dates alone. vac1 runs from day 3 to day 5,
        /// so (5 - 3) + 1 = 3. vac2 starts and ends on day 10, so it gets 1 even though it is an
        /// afternoon only.
        /// </summary>
        private void _CreateData()
        {
            var employeeId = MockEmployeeService.LoggedEmployeeId;
            Vacations = new List<IVacation>();

            var newVacation1 = new Vacation
            {
                Id = $"vac1",
                EmployeeId = employeeId,
                Start = DateTimeOffset.UtcNow.AddDays(3),
                End = DateTimeOffset.UtcNow.AddDays(5),
                DurationType = WELDAVIK.DataModel.Enums.VacationRequest.IndmDurationType.Allday,
                Address = "12 Sample Street, 00000 Exampletown, Germany",
                Reason = "Holiday with family",
                State = WELDAVIK.DataModel.Enums.VacationRequest.IndmVacationRequestState.Created,
                VacationType = VacationTypes.First(t => t.Id == "vt1"),
            };
            newVacation1.Duration = GetDuration(newVacation1);
            Vacations.Add(newVacation1);

            var newVacation2 = new Vacation
            {
                Id = $"vac2",
                EmployeeId = employeeId,
                Start = DateTimeOffset.UtcNow.AddDays(10),
                End = DateTimeOffset.UtcNow.AddDays(10),
                DurationType = WELDAVIK.DataModel.Enums.VacationRequest.IndmDurationType.Afternoon,
                Reason = "Compensation for work overtime",
                State = WELDAVIK.DataModel.Enums.VacationRequest.IndmVacationRequestState.Approved,
                VacationType = VacationTypes.First(t => t.Id == "vt4"),
            };
            newVacation2.Duration = GetDuration(newVacation2);
            Vacations.Add(newVacation2);

            var newVacation3 = new Vacation
            {
                Id = $"vac3",
                EmployeeId = employeeId,
                Start = DateTimeOffset.UtcNow.AddDays(30),
                End = DateTimeOffset.UtcNow.AddDays(55),
                DurationType = WELDAVIK.DataModel.Enums.VacationRequest.IndmDurationType.Allday,
                Reason = "Tour of USA",
                Address = "1 Example Avenue, Sampleville, NV 00000, United States",
                State = WELDAVIK.DataModel.Enums.VacationRequest.IndmVacationRequestState.Rejected,
                VacationType = VacationTypes.First(t => t.Id == "vt4"),
            };
            newVacation3.Duration = GetDuration(newVacation3);
            Vacations.Add(newVacation3);

            var newVacation4 = new Vacation
            {
                Id = $"vac4",
                EmployeeId = employeeId,
                Start = DateTimeOffset.UtcNow.AddDays(20),
                End = DateTimeOffset.UtcNow.AddDays(20),
                DurationType = WELDAVIK.DataModel.Enums.VacationRequest.IndmDurationType.Morning,
                Reason = "Visit doctor",
                State = WELDAVIK.DataModel.Enums.VacationRequest.IndmVacationRequestState.Sent,
                VacationType = VacationTypes.First(t => t.Id == "vt2"),
            };
            newVacation4.Duration = GetDuration(newVacation4);
            Vacations.Add(newVacation4);

            var newVacation5 = new Vacation
            {
                Id = $"vac5",
                EmployeeId = employeeId,
                Start = DateTimeOffset.UtcNow.AddDays(80),
                End = DateTimeOffset.UtcNow.AddDays(90),
                DurationType = WELDAVIK.DataModel.Enums.VacationRequest.IndmDurationType.Allday,
                State = WELDAVIK.DataModel.Enums.VacationRequest.IndmVacationRequestState.Created,
                VacationType = VacationTypes.First(t => t.Id == "vt1"),
            };
            newVacation5.Duration = GetDuration(newVacation5);
            Vacations.Add(newVacation5);

            var newVacation6 = new Vacation
            {
                Id = $"vac6",
                EmployeeId = employeeId,
                Start = DateTimeOffset.UtcNow.AddDays(30),
                End = DateTimeOffset.UtcNow.AddDays(32),
                DurationType = WELDAVIK.DataModel.Enums.VacationRequest.IndmDurationType.Allday,
                Address = "Paris",
                Reason = "Visit museum",
                State = WELDAVIK.DataModel.Enums.VacationRequest.IndmVacationRequestState.CancelRequested,
                VacationType = VacationTypes.First(t => t.Id == "vt1"),
            };
            newVacation6.Duration = GetDuration(newVacation6);
            Vacations.Add(newVacation6);

            var newVacation7 = new Vacation
            {
                Id = $"vac7",
                EmployeeId = employeeId,
                Start = DateTimeOffset.UtcNow.AddDays(45),
                End = DateTimeOffset.UtcNow.AddDays(47),
                DurationType = WELDAVIK.DataModel.Enums.VacationRequest.IndmDurationType.Allday,
                Address = "Brasil",
                Reason = "Dance on carneval",
                State = WELDAVIK.DataModel.Enums.VacationRequest.IndmVacationRequestState.Canceled,
                VacationType = VacationTypes.First(t => t.Id == "vt1"),
            };
            newVacation7.Duration = GetDuration(newVacation7);
            Vacations.Add(newVacation7);
        }

        #region IDataStore
        public async Task<Result<IVacation>> CreateVacationAsync()
        {
            // The new request is not stored. Because its Guid is not in the list, the first
            // UpsertVacationAsync treats it as new and replaces its id again. Start and End use
            // the local DateTime.Today, so they carry the local offset.
            return Result.Ok((IVacation)new Vacation()
            {
                Id = Guid.NewGuid().ToString(),
                Start = new DateTimeOffset(DateTime.Today),
                End = new DateTimeOffset(DateTime.Today),
                DurationType = WELDAVIK.DataModel.Enums.VacationRequest.IndmDurationType.Allday,
                EmployeeId = MockEmployeeService.LoggedEmployeeId,
                State = WELDAVIK.DataModel.Enums.VacationRequest.IndmVacationRequestState.Created
            });
        }

        public async Task<IVacation> GetVacationAsync(string id)
        {
            // The delay is awaited before the lookup, which returns null when no request has the
            // id.
            await Task.Delay(500);
            return Vacations.FirstOrDefault(t => t.Id == id);
        }

        public async Task<List<IVacation>> GetVacationsAsync()
        {
            await Task.Delay(500);
            // Returns the internal list itself, not a copy.
            return Vacations;
        }

        public async Task<Result<List<IVacationType>>> GetVacationTypesAsync()
        {
            return Result.Ok(VacationTypes);
        }

        /// <summary>
        /// Only the two dates are used; durationType has no effect. Times are not stripped here, so
        /// a start at midnight and an end at noon the same day give 0.5 + 1 = 1.5.
        /// </summary>
        public double GetDuration(DateTime startDate, DateTime endDate, WELDAVIK.DataModel.Enums.VacationRequest.IndmDurationType durationType)
        {
            var duration = (endDate - startDate).TotalDays;
            return duration + 1;
        }

        public double GetDuration(IVacation vacation)
        {
            // Taking Date first drops the times, so same-day requests always give 1 and the result
            // is a whole number.
            var duration = (vacation.End.Date - vacation.Start.Date).TotalDays;
            return duration + 1;
        }

        public async Task<Result> DeleteVacationAsync(IVacation vacation)
        {
            // The request is removed by equality before the delay. The result is Ok even if
            // nothing was removed.
            Vacations.Remove(vacation);
            await Task.Delay(1000);
            return Result.Ok();
        }

        public async Task<Result> CanSendToApprove(IVacation vacation)
        {
            // The state is checked first, so a request that is not in Created fails with the
            // "can't send" text without any overlap check.
            if (vacation.State != WELDAVIK.DataModel.Enums.VacationRequest.IndmVacationRequestState.Created)
            {
                return Result.Fail(new Error(Localizer.GetText("Err_VacationCantSend")));
            }
            else if (await IsOverlapping(vacation))
            {
                return Result.Fail(new Error(Localizer.GetText("Err_VacationOverlapping")));
            }
            return Result.Ok();
        }

        public async Task<Result> CanSave(IVacation vacation)
        {
            // The editability rule comes from the model's CanEdit; only editable requests reach
            // the overlap check.
            if (!vacation.CanEdit)
            {
                return Result.Fail(new Error(Localizer.GetText("Err_VacationCantEdit")));
            }
            else if (await IsOverlapping(vacation))
            {
                return Result.Fail(new Error(Localizer.GetText("Err_VacationOverlapping")));
            }
            return Result.Ok();
        }

        public async Task<Result> SendVacationRequestAsync(IVacation vacation)
        {
            // A failed check is returned unchanged, and in that case the request's state is not
            // touched.
            Result sendResult = await CanSendToApprove(vacation);
            if (sendResult.IsFailed)
            {
                return sendResult;
            }
            // The state is changed before saving because the save stores the object as it is. The
            // backup undoes the change if the save fails, so a failed send leaves the request as
            // it was.
            var backupState = vacation.State;
            vacation.State = WELDAVIK.DataModel.Enums.VacationRequest.IndmVacationRequestState.Sent;
            Result saveResult = await UpsertVacationAsync(vacation);
            if (saveResult.IsFailed)
            {
                vacation.State = backupState;
            }
            return saveResult;
        }

        public async Task<Result> SendVacationCancelRequestAsync(IVacation vacation)
        {
            // Cancellation relies only on the model's CanCancel and does no overlap check.
            if (!vacation.CanCancel)
            {
                return Result.Fail(new Error(Localizer.GetText("Err_VacationCantCancel")));
            }
            var backupState = vacation.State;
            vacation.State = WELDAVIK.DataModel.Enums.VacationRequest.IndmVacationRequestState.CancelRequested;
            Result saveResult = await UpsertVacationAsync(vacation);
            if (saveResult.IsFailed)
            {
                vacation.State = backupState;
            }
            return saveResult;
        }

        public async Task<Result> UpsertVacationAsync(IVacation vacation)
        {
            // Requests are matched by Id only, so a different object with a stored id replaces the
            // stored one.
            var itemToUpdate = Vacations.FirstOrDefault(t => t.Id == vacation.Id);
            if (itemToUpdate == null)
            {
                // An unknown id is replaced with a new Guid, so the caller's object gets a new
                // identity on its first save.
                vacation.Id = Guid.NewGuid().ToString();
                vacation.Duration = GetDuration(vacation);
                Vacations.Add(vacation);
            }
            else
            {
                vacation.Duration = GetDuration(vacation);
                // The stored copy is removed and the new one is added at the end, so an updated
                // request moves to the end of the list.
                Vacations.Remove(itemToUpdate);
                Vacations.Add(vacation);
            }

            return Result.Ok();
        }

        public async Task<Result> Synchronize(bool forceSync = false)
        {
            // forceSync is ignored; the call always succeeds after the delay.
            await Task.Delay(500);
            return Result.Ok();
        }

        public async Task<bool> IsOverlapping(IVacation vacation)
        {
            // Only the calendar dates of Start and End are compared, not the times.
            return await IsOverlapping(vacation.Id, vacation.DurationType, vacation.Start.Date, vacation.End.Date);
        }

        public async Task<bool> IsOverlapping(string vacationId, WELDAVIK.DataModel.Enums.VacationRequest.IndmDurationType durationType, DateTime start, DateTime end)
        {
            // Only these states can block a request; Rejected, CancelRequested and Canceled
            // requests never count as overlapping.
            var states = new List<WELDAVIK.DataModel.Enums.VacationRequest.IndmVacationRequestState>
            {
                WELDAVIK.DataModel.Enums.VacationRequest.IndmVacationRequestState.Created,
                WELDAVIK.DataModel.Enums.VacationRequest.IndmVacationRequestState.Sent,
                WELDAVIK.DataModel.Enums.VacationRequest.IndmVacationRequestState.Approved,
            };
            var vacations = Vacations.Where(t => states.Contains(t.State)).ToList();
            var vacationRange = new DateTimeRange(start, end);
            if (!vacations.IsNullOrEmpty())
            {
                foreach (var vac in vacations)
                {
                    // The request's own stored copy is skipped, so re-saving an existing request
                    // does not clash with itself.
                    if (vac.Id == vacationId)
                    {
                        continue;
                    }

                    var vacRange = new DateTimeRange(vac.Start.Date, vac.End.Date);
                    // Requests whose date ranges do not intersect, as decided by
                    // DateTimeRange.Intersects, cannot clash whatever their duration types are.
                    if (!vacationRange.Intersects(vacRange))
                    {
                        continue;
                    }
                    // Matching types on intersecting dates always clash. For example, a new
                    // Morning request on day 20 clashes with vac4, which is also Morning on day
                    // 20.
                    if (durationType == vac.DurationType)
                    {
                        return true;
                    }
                    else if (durationType == WELDAVIK.DataModel.Enums.VacationRequest.IndmDurationType.Morning
                            && vac.DurationType == WELDAVIK.DataModel.Enums.VacationRequest.IndmDurationType.Afternoon)
                    {
                        // A morning and an afternoon on intersecting dates share the day without
                        // clashing. A new Afternoon request on day 20 therefore passes against
                        // vac4.
                        continue;
                    }
                    else if (durationType == WELDAVIK.DataModel.Enums.VacationRequest.IndmDurationType.Afternoon
                            && vac.DurationType == WELDAVIK.DataModel.Enums.VacationRequest.IndmDurationType.Morning)
                    {
                        continue;
                    }
                    // Every other pairing, such as Allday against a half day, counts as a clash,
                    // and the first clash found ends the search.
                    return true;
                }
            }
            // Reached when no request is in a blocking state or none of them clash.
            return false;
        }
        #endregion IDataStore
    }
}
