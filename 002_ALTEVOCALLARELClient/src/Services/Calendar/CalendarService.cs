/*
 * Links app tasks and vacations to events in the device calendar and keeps the two sides in step.
 * Calendar and event calls go through CalendarCore after a permission step. Each failure is turned
 * into a FluentResults error instead of being thrown, and unexpected failures are also logged for
 * analytics. Each created event is recorded as a local UserCalendar row holding the calendar id,
 * event id, entity id, entity type and user id. Later updates, deletions and sync passes find
 * events only through these rows. CalendarSettings supplies the default calendar, reminder time
 * and auto-handle switch for each entity type, and SyncCalendarEventsAsync refreshes the row table
 * before it creates, updates or deletes events for the current tasks and vacations.
 */
using ALTEVO.CALLAREL.Client.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using ALTEVO.CALLAREL.Plugin.CrossCalendar.Abstractions;
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Calendar;
using ALTEVO.CALLAREL.Client.Interfaces.Infrastructure;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Interfaces.Attendance;
using WELDAVIK.DataModel.UserData.UserData.Indm;
using ALTEVO.CALLAREL.Client.Models.MyTasks;
using ALTEVO.CALLAREL.Client.Logging;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using FluentResults;
using Microsoft.Extensions.Logging;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;
using ALTEVO.CALLAREL.Client.Models.Attendance;
using System.Linq.Expressions;
using ALTEVO.CALLAREL.Client.Extensions;
using System.Text;

namespace ALTEVO.CALLAREL.Client.Services.Calendar
{
    /// <summary>
    /// Entity kinds are resolved in two ways. Settings and row queries use the generic type
    /// argument, which must be exactly IMyTask or IVacation. Where an instance is passed, the check
    /// is on its runtime class, MyTask or Vacation.
    /// </summary>
    public class CalendarService : ICalendarService
    {     
        /// <summary>
        /// Lazy, so the data context is resolved only when a method first touches UserCalendar
        /// rows; calls that only list or create calendars never build it.
        /// </summary>
        private Lazy<IAppDataContext> DataContext { get; }
        private IPermissionsExt Permissions { get; }
        /// <summary>
        /// Platform calendar gateway. Its exceptions, such as PlatformException,
        /// UnauthorizedAccessException, InvalidOperationException and ArgumentException, are what
        /// the catch blocks below translate into typed errors.
        /// </summary>
        private ICalendars CalendarCore { get; }
        private IPlatformCalendarService PlatformCalendarService { get; }      
        /// <summary>
        /// Both read and written: deleting a calendar clears the default ids stored here when they
        /// point at it.
        /// </summary>
        private ICalendarSettings CalendarSettings { get; }
        private IUserService UserService { get; }
        private IAnalyticLogger Logger { get; }
        private ILocalizer Localizer { get; }
        private IMyTaskService MyTaskService { get; }
        private IVacationService VacationService { get; }

        public CalendarService(
            Lazy<IAppDataContext> dataContext, 
            IPermissionsExt permissions, 
            ICalendars calendarCoreService,
            IPlatformCalendarService platformCalendarService,            
            ICalendarSettings calendarSettings,
            IUserService userService,
            IMyTaskService myTaskService,
            IVacationService vacationService,
            ILocalizer localizer,
            IAnalyticLogger logger)
        {
            // Every dependency is checked up front, so the methods below use these properties
            // without further null tests.
            Ensure.NotNull(dataContext);
            Ensure.NotNull(permissions);
            Ensure.NotNull(calendarCoreService);
            Ensure.NotNull(platformCalendarService);
            Ensure.NotNull(calendarSettings);
            Ensure.NotNull(userService);
            Ensure.NotNull(myTaskService);
            Ensure.NotNull(vacationService);
            Ensure.NotNull(localizer);
            Ensure.NotNull(logger);

            DataContext = dataContext;
            Permissions = permissions;
            CalendarCore = calendarCoreService;
            PlatformCalendarService = platformCalendarService;
            CalendarSettings = calendarSettings;
            UserService = userService;
            Logger = logger;
            MyTaskService = myTaskService;
            VacationService = vacationService;
            Localizer = localizer;

            // setup Result default logger
            Result.Setup(cfg =>
            {
                // Result.Setup is FluentResults' global configuration. Each constructed instance
                // therefore replaces the logger used by every Result.Log call in the process, not
                // only the calls in this class.
                cfg.Logger = new ResultLogger(Logger);
            });
        }


        /// <summary>
        /// Check-only: both statuses are read and the method answers true only when write and read
        /// are both Granted. The sync entry points use this, while calendar and event operations go
        /// through CheckAndRequestCalendarPermissions.
        /// </summary>
        public async Task<bool> IsGrantedAsync()
        {
            var calWriteStatus = await Permissions.CheckStatusAsync<Permissions.CalendarWrite>();
            var calReadStatus = await Permissions.CheckStatusAsync<Permissions.CalendarRead>();
            
            bool isGranted = calWriteStatus == PermissionStatus.Granted && calReadStatus == PermissionStatus.Granted;
            return isGranted;
        }

        // handles requesting permissions if permission isn't granted already
        private async Task<bool> CheckAndRequestCalendarPermissions()
        {
            // Write is requested before read, one after the other. If either ends in any status
            // other than Granted, the method returns false and the callers fail with
            // CalendarUnauthAccessError.
            var calWriteStatus = await Permissions.CheckAndRequestPermissionAsync(new Permissions.CalendarWrite());
            var calReadStatus = await Permissions.CheckAndRequestPermissionAsync(new Permissions.CalendarRead());
            
            bool isGranted = calWriteStatus == PermissionStatus.Granted && calReadStatus == PermissionStatus.Granted;
            return isGranted;
        }
        
        // filters event friendly calendars (key checker is CanEditEvents property of each calendar)
        public async Task<Result<List<Plugin.CrossCalendar.Abstractions.Calendar>>> GetEventFriendlyCalendarsAsync()
        {
            // Permission is settled before any platform call; a refusal returns here with no log
            // entry.
            if (!(await CheckAndRequestCalendarPermissions()))
            {
                return Result.Fail(new CalendarUnauthAccessError());
            }
            try
            {
                var result = await CalendarCore.GetCalendarsAsync();
                // A null list from the platform is treated as having no calendars: an empty
                // successful list, not a failure.
                if (result == null)
                {
                    return Result.Ok(new List<Plugin.CrossCalendar.Abstractions.Calendar>());
                }
                // Calendars that cannot take events are dropped; for example, three calendars with
                // one read-only yield a list of two.
                return Result.Ok(result.Where((t) => t.CanEditEvents).ToList());
            }
            catch (PlatformException e)
            {
                // Platform and unexpected failures are logged under GetCalendar; the permission
                // failure below is returned without logging.
                return Result.Fail(new CalendarPlatformError().CausedBy(e))
                    .Log(AnalyticsName.GetCalendar, LogLevel.Information);
            }
            catch (UnauthorizedAccessException e)
            {
                return Result.Fail(new CalendarUnauthAccessError().CausedBy(e));
            }
            catch (Exception e)
            {
                return Result.Fail(new Error(Localizer.GetText("Err_CalendarsLoadFailed")).CausedBy(e))
                    .Log(AnalyticsName.GetCalendar, LogLevel.Information);
            }
        }

        /// <summary>
        /// Returns the calendar object handed back by CalendarCore. Its ExternalID is what can
        /// later become a default id in the settings or a UserCalendar.CalendarId.
        /// </summary>
        public async Task<Result<Plugin.CrossCalendar.Abstractions.Calendar>> CreateCalendarAsync(string calendarName, System.Drawing.Color calendarColor)
        {
            if (!(await CheckAndRequestCalendarPermissions()))
            {
                return Result.Fail(new CalendarUnauthAccessError());
            }
            try
            {
                return Result.Ok(await CalendarCore.CreateCalendarAsync(calendarName, calendarColor));
            }
            catch (PlatformException e)
            {
                return Result.Fail(new CalendarPlatformError().CausedBy(e))
                    .Log(AnalyticsName.UpsertCalendar, LogLevel.Information);
            }
            catch (UnauthorizedAccessException e)
            {
                return Result.Fail(new CalendarUnauthAccessError().CausedBy(e));
            }
            catch (InvalidOperationException e)
            {
                // The InvalidOperationException branch and the general branch give the same
                // CalendarUpsertError, named after the requested calendar and logged under
                // UpsertCalendar.
                return Result.Fail(new CalendarUpsertError(calendarName).CausedBy(e))
                    .Log(AnalyticsName.UpsertCalendar, LogLevel.Information);
            }
            catch (Exception e)
            {
                return Result.Fail(new CalendarUpsertError(calendarName).CausedBy(e))
                    .Log(AnalyticsName.UpsertCalendar, LogLevel.Information);
            }
        }

        /// <summary>
        /// Same permission step and exception mapping as CreateCalendarAsync, but the result
        /// carries no value.
        /// </summary>
        public async Task<Result> UpdateCalendarAsync(Plugin.CrossCalendar.Abstractions.Calendar calendar)
        {
            if (!(await CheckAndRequestCalendarPermissions()))
            {
                return Result.Fail(new CalendarUnauthAccessError());
            }
            try
            {
                await CalendarCore.AddOrUpdateCalendarAsync(calendar);
                return Result.Ok();
            }
            catch (PlatformException e)
            {
                return Result.Fail(new CalendarPlatformError().CausedBy(e))
                    .Log(AnalyticsName.UpsertCalendar, LogLevel.Information);
            }
            catch (UnauthorizedAccessException e)
            {
                return Result.Fail(new CalendarUnauthAccessError().CausedBy(e));
            }
            catch (InvalidOperationException e)
            {
                return Result.Fail(new CalendarUpsertError(calendar.Name).CausedBy(e))
                    .Log(AnalyticsName.UpsertCalendar, LogLevel.Information);
            }
            catch (Exception e)
            {
                return Result.Fail(new CalendarUpsertError(calendar.Name).CausedBy(e))
                    .Log(AnalyticsName.UpsertCalendar, LogLevel.Information);
            }
        }

        public async Task<Result> DeleteCalendarAsync(Plugin.CrossCalendar.Abstractions.Calendar calendar)
        {
            // The id is read before the permission step, so a null calendar or one without
            // ExternalID fails with CalendarNotFoundError without any permission request.
            var calendarId = calendar?.ExternalID;
            if (calendarId.IsNullOrEmpty())
            {
                return Result.Fail(new CalendarNotFoundError(calendar?.Name));
            }
            if (!(await CheckAndRequestCalendarPermissions()))
            {
                return Result.Fail(new CalendarUnauthAccessError());
            }
            Result coreDeleteResult;
            try
            {
                // The platform reports deletion as a bool; false becomes a CalendarDeleteError
                // instead of an exception and is returned below before any local clean-up.
                coreDeleteResult = Result.FailIf(!(await CalendarCore.DeleteCalendarAsync(calendar)), 
                    new CalendarDeleteError(calendar.Name));
            }
            catch (PlatformException e)
            {
                return Result.Fail(new CalendarPlatformError().CausedBy(e))
                    .Log(AnalyticsName.DeleteCalendar, LogLevel.Information);
            }
            catch (UnauthorizedAccessException e)
            {
                return Result.Fail(new CalendarUnauthAccessError().CausedBy(e));
            }
            catch (ArgumentException)
            {
                // An ArgumentException from the platform is reported as a read-only calendar, with
                // no cause attached and no log entry.
                return Result.Fail(new CalendarDeleteError(calendar.Name, isReadonly: true));
            }
            catch (Exception e)
            {
                return Result.Fail(new CalendarDeleteError(calendar.Name).CausedBy(e))
                    .Log(AnalyticsName.DeleteCalendar, LogLevel.Information);
            }

            // Local clean-up runs only after the platform confirmed the deletion, so a failed
            // delete leaves the UserCalendar rows and the default ids untouched.
            if (coreDeleteResult.IsFailed)
            {
                return coreDeleteResult;
            }

            // if calendar was successfully deleted, delete potential Calendar Items and reset Calendar Settings references
            if (!calendarId.IsNullOrEmpty())
            {
                // delete Calendar Items as not longer valid
                await DataContext.Value.UserCalendar.DeleteAllAsync(t => t.CalendarId == calendarId);

                // reset Default Calendar Ids, if the deleted Calendar was used as Default
                if (calendarId == CalendarSettings.MyTaskCalendarId)
                {
                    // An empty default id makes AddEventAsync<T> fail with
                    // CalendarNotSpecifiedError, and makes the sync passes skip event creation
                    // until another default is chosen.
                    CalendarSettings.MyTaskCalendarId = string.Empty;
                }
                if (calendarId == CalendarSettings.VacationCalendarId)
                {
                    CalendarSettings.VacationCalendarId = string.Empty;
                }
            }

            // The success message is built from the deleted calendar's name through the
            // Dlg_CalendarDeleted text.
            return Result.Ok().WithSuccess(Localizer.GetText("Dlg_CalendarDeleted", calendar.Name));
        }

        /// <summary>
        /// Shared lookup for the event operations. It runs the permission request on every call, so
        /// loops that resolve calendars go through that step for each item.
        /// </summary>
        private async Task<Result<Plugin.CrossCalendar.Abstractions.Calendar>> _GetCalendarById(string calendarId)
        {
            if (!(await CheckAndRequestCalendarPermissions()))
            {
                return Result.Fail(new CalendarUnauthAccessError());
            }
            // Here permission comes before the empty-id check, unlike in DeleteCalendarAsync; an
            // empty id gives a CalendarNotFoundError that carries no id.
            if (calendarId.IsNullOrEmpty())
            {
                return Result.Fail(new CalendarNotFoundError());
            }
            try
            {
                var result = await CalendarCore.GetCalendarByIdAsync(calendarId);
                // A null calendar from the platform becomes a not-found failure that carries the
                // requested id.
                if (result == null)
                {
                    return Result.Fail(new CalendarNotFoundError(calendarId));
                }
                return Result.Ok(result);
            }
            catch (PlatformException e)
            {
                return Result.Fail(new CalendarPlatformError().CausedBy(e))
                    .Log(AnalyticsName.GetCalendar, LogLevel.Information);
            }
            catch (UnauthorizedAccessException e)
            {
                return Result.Fail(new CalendarUnauthAccessError().CausedBy(e));
            }
            catch (Exception e)
            {
                // Unexpected failures carry the requested id in a CalendarLoadError and are logged
                // under GetCalendar.
                return Result.Fail(new CalendarLoadError(calendarId).CausedBy(e))
                    .Log(AnalyticsName.GetCalendar, LogLevel.Information);
            }
        }

        /// <summary>
        /// Chooses the settings by the runtime class of entity, not by T, so a MyTask passed as
        /// IBaseEntity still gets the task settings. Any other class fails, and the error names T.
        /// </summary>
        public Result<CalendarConfig> GetCalendarConfig<T>(T entity) where T : IBaseEntity
        {
            var supportedEntity = _GetSupportedEntity(entity);
            if (supportedEntity == SupportedEntity.MyTask)
            {
                // Delegates to the type-based overload with the interface type, which is the only
                // form that overload accepts.
                return GetCalendarConfig<IMyTask>();
            }
            if (supportedEntity == SupportedEntity.Vacation)
            {
                return GetCalendarConfig<IVacation>();
            }
            return Result.Fail(new CalendarEntityNotSupportedError(typeof(T).Name));
        }

        /// <summary>
        /// Maps a type to its settings. The default calendar id, reminder time and auto-handle
        /// switch differ per type, while OpenEventWhenCreated and AskIfAddManually are shared. Only
        /// a T of exactly IMyTask or IVacation succeeds; MyTask or IBaseEntity as T fails.
        /// </summary>
        public Result<CalendarConfig> GetCalendarConfig<T>() where T : IBaseEntity
        {
            var supportedEntity = _GetSupportedEntity<T>();
            if (supportedEntity == SupportedEntity.MyTask)
            {
                return Result.Ok(new CalendarConfig
                {
                    DefaultCalendarId = CalendarSettings.MyTaskCalendarId,
                    DefaultWhenRemind = CalendarSettings.MyTaskCalendarEventRemindTime,
                    OpenEventWhenCreated = CalendarSettings.OpenEventAfterCreation,
                    AutoHandleEvents = CalendarSettings.MyTaskCalendarEventsAutoHandle,
                    AskIfAddManually = CalendarSettings.AskIfAddManually});
            }
            if (supportedEntity == SupportedEntity.Vacation)
            {
                return Result.Ok(new CalendarConfig
                {
                    DefaultCalendarId = CalendarSettings.VacationCalendarId,
                    DefaultWhenRemind = CalendarSettings.VacationCalendarEventRemindTime,
                    OpenEventWhenCreated = CalendarSettings.OpenEventAfterCreation,
                    AutoHandleEvents = CalendarSettings.VacationCalendarEventsAutoHandle,
                    AskIfAddManually = CalendarSettings.AskIfAddManually
                });
            }
            return Result.Fail(new CalendarEntityNotSupportedError(typeof(T).Name));
        }

        /// <summary>
        /// Member names are stored as text in UserCalendar.EntityType through ToString. Renaming a
        /// member would stop rows already stored from matching the queries in
        /// _GetUserCalendarItems.
        /// </summary>
        private enum SupportedEntity
        {
            NotSupportedEntity,
            Vacation,
            MyTask
        }

        /// <summary>
        /// Exact type comparison: a class implementing IMyTask does not count as a match; only the
        /// interface itself given as T does.
        /// </summary>
        private SupportedEntity _GetSupportedEntity<T>() where T : IBaseEntity
        {
            if (typeof(T) == typeof(IMyTask))
            {
                return SupportedEntity.MyTask;
            }
            if (typeof(T) == typeof(IVacation))
            {
                return SupportedEntity.Vacation;
            }
            return SupportedEntity.NotSupportedEntity;
        }
        /// <summary>
        /// Tests the concrete classes MyTask and Vacation rather than the interfaces, so any other
        /// implementation reports NotSupportedEntity.
        /// </summary>
        private SupportedEntity _GetSupportedEntity<T>(T entity) where T: IBaseEntity
        {
            if (entity is MyTask)
            {
                return SupportedEntity.MyTask;
            }
            if (entity is Vacation)
            {
                return SupportedEntity.Vacation;
            }
            return SupportedEntity.NotSupportedEntity;
        }


        /// <summary>
        /// Builds the event, writes it to the given calendar, then stores the UserCalendar row; the
        /// row is written only after the platform write succeeded. When the calendar feature is off
        /// on this device, it returns success with a null event.
        /// </summary>
        public async Task<Result<CalendarEvent>> AddEventAsync(IBaseEntity baseEntity,
            Plugin.CrossCalendar.Abstractions.Calendar calendar, WhenRemindTime whenRemindTime)
        {
            // calendar functionality is not enabled on this platform -> return OK result with null CalendarEvent
            if (!IsCalendarEnabled)
            {
                return Result.Ok(default(CalendarEvent));
            }
            // A calendar without ExternalID could not be recorded in the row, so it is refused as
            // not found before any event is built.
            if (calendar == null || calendar.ExternalID.IsNullOrEmpty())
            {
                return Result.Fail(new CalendarNotFoundError());
            }

            // prepare UserCalendar item for possible save (later)
            var userCal = new UserCalendar { CalendarId = calendar.ExternalID };

            CalendarEvent calEvent = null;
            // The row's EntityType comes from this runtime-class check, while the branches below
            // test the interfaces. The stored text is the enum member name, such as "MyTask".
            var supportedEntity = _GetSupportedEntity(baseEntity);
            if (baseEntity is IMyTask task)
            {
                // prepare calendar event reminder
                var createEventResult = _CreateEvent(task, whenRemindTime, 
                    CalendarReminderMethod.Alert);
                // A task without a start time fails here; the fill error is wrapped as the cause
                // of a CalendarEventUpsertError.
                if (createEventResult.IsFailed)
                {
                    return Result.Fail(new CalendarEventUpsertError().CausedBy(createEventResult.Errors));
                }
                calEvent = createEventResult.Value;
                userCal.EntityId = task.Id;
                userCal.EntityType = supportedEntity.ToString();
            }

            // Both interface checks run. An entity matching neither leaves calEvent null and falls
            // through to the not-supported failure at the end.
            if (baseEntity is IVacation vacation)
            {
                // prepare calendar event reminder
                var createEventResult = _CreateEvent(vacation, whenRemindTime, CalendarReminderMethod.Alert);
                if (createEventResult.IsFailed)
                {
                    return Result.Fail(new CalendarEventUpsertError().CausedBy(createEventResult.Errors));
                }
                calEvent = createEventResult.Value;
                userCal.EntityId = vacation.Id;
                userCal.EntityType = supportedEntity.ToString();
            }

            if (calEvent != null)
            {
                // The upsert names blank events and maps platform exceptions to errors. A failure
                // is returned as it is, and no row is stored.
                var upsertResult = await _UpsertEventToCalendarAsync(calEvent, calendar);
                if (upsertResult.IsSuccess)
                {
                    // The event id is read from the event only after the upsert succeeded, and the
                    // row is stamped with the current user's id.
                    userCal.EventId = calEvent.ExternalID;
                    userCal.UserId = UserService.CurrentUser.Id;

                    // This insert is outside any try block, so an exception from the data context
                    // reaches the caller even though the event already exists in the calendar.
                    await DataContext.Value.UserCalendar.InsertAsync(userCal);

                    return Result.Ok(calEvent);
                }
                else
                {
                    return upsertResult;
                }
            }

            // The error names the runtime class of the entity, not a generic type.
            return Result.Fail(new CalendarEntityNotSupportedError(baseEntity.GetType().Name));
        }

        // gets default calendar from calendar config and adds event to it
        public async Task<Result<CalendarEvent>> AddEventAsync<T>(T entity)
            where T : IBaseEntity
        {
            // calendar functionality is not enabled on this platform -> return OK result with null CalendarEvent
            if (!IsCalendarEnabled)
            {
                return Result.Ok(default(CalendarEvent));
            }
            // Settings are chosen by T, not by the instance. AddEventAsync<IMyTask>(task) works,
            // while the same task passed with T as IBaseEntity fails here.
            var cfgResult = GetCalendarConfig<T>();
            if (cfgResult.IsFailed)
            {
                return Result.Fail(new CalendarEntityNotSupportedError(typeof(T).Name));
            }
            // With no default calendar configured, the call fails instead of falling back to
            // another calendar.
            if (cfgResult.Value.DefaultCalendarId.IsNullOrEmpty())
            {
                return Result.Fail(new CalendarNotSpecifiedError(typeof(T).Name));
            }
            // add event without asking user
            var calendarResult = await _GetCalendarById(cfgResult.Value.DefaultCalendarId);
            // On success it delegates to the explicit-calendar overload with the configured
            // reminder time. On failure the lookup errors are appended to an upsert error.
            if (calendarResult.IsSuccess)
            {
                return await AddEventAsync(entity, calendarResult.Value, cfgResult.Value.DefaultWhenRemind);
            }

            return Result.Fail(new CalendarEventUpsertError()).WithErrors(calendarResult.Errors);
        }      

        /// <summary>
        /// Shared write path for adding and updating events. It checks its inputs and CanEditEvents
        /// itself, so callers get the same errors whichever calendar they pass.
        /// </summary>
        private async Task<Result> _UpsertEventToCalendarAsync(CalendarEvent calendarEvent, Plugin.CrossCalendar.Abstractions.Calendar calendar)
        {
            if (calendar == null || calendarEvent == null)
            {
                return Result.Fail(new CalendarEventUpsertError())
                    .WithError(new Error(Localizer.GetText("Err_CalendarOrEventNotSet")));
            }
            if (!calendar.CanEditEvents)
            {
                return Result.Fail(new CalendarEventUpsertError())
                    .WithError(Localizer.GetText("Err_CalendarDoesntAllowAddEvents", calendar.Name));
            }
            try
            {
                // A blank or whitespace name is replaced with the localized no-name label. This
                // changes the caller's event object before the platform call.
                if (calendarEvent.Name.IsNullOrWhiteSpace())
                {
                    calendarEvent.Name = Localizer.GetText("Lbl_CalendarEventNoName");
                }
                await CalendarCore.AddOrUpdateEventAsync(calendar, calendarEvent);
                return Result.Ok();
            }
            catch (PlatformException e)
            {
                // Each exception type adds a specific inner error under the common
                // CalendarEventUpsertError; only platform and unexpected failures are logged.
                return Result.Fail(new CalendarEventUpsertError()).WithError(new CalendarPlatformError().CausedBy(e))
                    .Log(AnalyticsName.AddCalendarEvent, LogLevel.Information);
            }
            catch (UnauthorizedAccessException e)
            {
                return Result.Fail(new CalendarEventUpsertError()).WithError(new CalendarUnauthAccessError().CausedBy(e));
            }
            catch (InvalidOperationException e)
            {
                // An InvalidOperationException is reported with the recurring-event message, and
                // an ArgumentOutOfRangeException below with the multiple-reminders message.
                return Result.Fail(new CalendarEventUpsertError())
                    .WithError(new Error(Localizer.GetText("Err_CalendarEventRecurrectEventNotSupported")).CausedBy(e));
            }
            catch (ArgumentOutOfRangeException e)
            {
                return Result.Fail(new CalendarEventUpsertError())
                    .WithError(new Error(Localizer.GetText("Err_CalendarEventMultiRemindersNotSupported")).CausedBy(e));
            }
            catch (Exception e)
            {
                return Result.Fail(new CalendarEventUpsertError().CausedBy(e))
                    .Log(AnalyticsName.AddCalendarEvent, LogLevel.Information);
            }
        }

        /// <summary>
        /// Returns info for the first linked row whose event can still be loaded; rows that point
        /// to events no longer found are passed over.
        /// </summary>
        public async Task<Result<CalendarEventInfo>> GetEventInfoAsync<T>(T entity) where T : IBaseEntity
        {
            if (!(await CheckAndRequestCalendarPermissions()))
            {
                return Result.Fail(new CalendarUnauthAccessError());
            }
            var calendarItems = await _GetUserCalendarItems(entity);
            // A failed row query and an empty row list both give CalendarEventDoesntExist;
            // CalendarEventNotFoundError at the end means rows exist but none resolve.
            if (calendarItems.IsFailed || !calendarItems.Value.Any())
            {
                return Result.Fail(new CalendarEventDoesntExist());
            }
            foreach (var item in calendarItems.Value)
            {
                // The event is looked up by its id alone, whatever calendar item.CalendarId names.
                var calendarEventResult = await _GetEventBytId(item.EventId);
                if (calendarEventResult.IsSuccess)
                {
                    // EntityType here is the enum name from the runtime-class check, the same text
                    // stored on rows.
                    return Result.Ok(new CalendarEventInfo
                    {
                        EnityId = entity.Id,
                        EntityType = _GetSupportedEntity(entity).ToString(),
                        CalendarId = item.CalendarId,
                        UserId = item.UserId,
                        CalendarEvent = calendarEventResult.Value
                    });
                }
            }
            return Result.Fail(new CalendarEventNotFoundError());
        }

        public async Task<Result> UpdateEventAsync(CalendarEventInfo calendarEventInfo, IBaseEntity entity)
        {          
            // Unwraps the stored event and calendar id; a null calendarEventInfo throws here
            // instead of producing a failed result.
            return await UpdateEventAsync(calendarEventInfo.CalendarEvent, calendarEventInfo.CalendarId, entity);
        }

        public async Task<Result> UpdateEventAsync(CalendarEvent calendarEvent, string calendarId, IBaseEntity entity)
        {
            // The event is overwritten from the entity before the calendar lookup, so the passed
            // object changes even if that lookup fails. The Result of the fill is not inspected,
            // so a task without a start keeps the event's previous times.
            _FillEventData(calendarEvent, entity);            
            var calendarResult = await _GetCalendarById(calendarId);
            if (calendarResult.IsFailed)
            {
                // ToResult drops the value type and keeps the lookup errors.
                return calendarResult.ToResult();
            }
            return await _UpsertEventToCalendarAsync(calendarEvent, calendarResult.Value);
        }

        /// <summary>
        /// A fresh event is filled from the entity and given at most one reminder; a fill failure
        /// is returned before any reminder is built.
        /// </summary>
        private Result<CalendarEvent> _CreateEvent(IBaseEntity entity, WhenRemindTime whenRemindTime, 
            CalendarReminderMethod reminderMethod = CalendarReminderMethod.Alert)
        {
            var calendarEvent = new CalendarEvent();
            var result = _FillEventData(calendarEvent, entity);
            if (result.IsFailed)
            {
                return result;
            }

            // prepare calendar event reminder
            var reminder = _CreateEventReminder(whenRemindTime, reminderMethod);
            // NoRemind yields a null reminder, which is stored as an empty list, so events built
            // here never carry a null Reminders.
            calendarEvent.Reminders = reminder == null ? new List<CalendarEventReminder>() : new List<CalendarEventReminder> { reminder };
            return Result.Ok(calendarEvent);
        }

        /// <summary>
        /// Only task and vacation fields are copied. Any other entity leaves the event untouched
        /// and still returns Ok.
        /// </summary>
        private Result _FillEventData(CalendarEvent calendarEvent, IBaseEntity entity)
        {
            if (entity is IMyTask task)
            {
                // Name is set before the start check, so a task without a start still changes the
                // event's name before the failure returns.
                calendarEvent.Name = task.OrderItemName;
                if (!task.Start.HasValue)
                {
                    return Result.Fail(new CalendarEventStartNotSpecifiedError(task.Name));
                }
                // Times are stored as UTC DateTime values taken from the entity's DateTimeOffset
                // values.
                calendarEvent.Start = task.Start.Value.UtcDateTime;
                // A task without an end lasts the configured default: a start of 09:00 UTC with 60
                // default minutes gives an end of 10:00.
                calendarEvent.End = (task.End.HasValue ? task.End.Value.UtcDateTime : calendarEvent.Start.AddMinutes(CalendarSettings.DefaultEventDurationMinutes));
                // timespan 0 creates exception, thats the reason why having one extra iteration
                if (calendarEvent.Start == calendarEvent.End) 
                {
                    // Equal start and end get one more default duration: 09:00 and 09:00 with 60
                    // minutes becomes 09:00 to 10:00.
                    calendarEvent.End = calendarEvent.End.AddMinutes(CalendarSettings.DefaultEventDurationMinutes);
                }               
                calendarEvent.Location = task.AddressPostCodeAndCity;
            }
            if (entity is IVacation vacation)
            {
                // All-day vacations widen the range through the StartOfDay and EndOfDay extensions
                // before the UTC conversion; other duration types keep the exact times.
                if (vacation.DurationType == WELDAVIK.DataModel.Enums.VacationRequest.IndmDurationType.Allday)
                {
                    calendarEvent.AllDay = true;
                    calendarEvent.Start = vacation.Start.StartOfDay().UtcDateTime;
                    calendarEvent.End = vacation.End.EndOfDay().UtcDateTime;
                }
                else
                {
                    calendarEvent.AllDay = false;
                    calendarEvent.Start = vacation.Start.UtcDateTime;
                    calendarEvent.End = vacation.End.UtcDateTime;
                }
                // The name comes from the vacation type, the location from the address and the
                // description from the reason.
                calendarEvent.Name = vacation.VacationType.Name;
                calendarEvent.Location = vacation.Address;
                calendarEvent.Description = vacation.Reason;
            }
            return Result.Ok();
        }

        // IMPORTANT: gets event regardless of its calendar
        private async Task<Result<CalendarEvent>> _GetEventBytId(string eventId)
        {
            // An empty id fails without a platform call; a null result from the platform gives the
            // same not-found error.
            if (eventId.IsNullOrEmpty())
            {
                return Result.Fail(new CalendarEventNotFoundError());
            }
            try
            {
                var result = await CalendarCore.GetEventByIdAsync(eventId);
                if (result == null)
                {
                    return Result.Fail(new CalendarEventNotFoundError());
                }
                return Result.Ok(result);
            }
            catch (PlatformException e)
            {
                // Platform and unexpected failures are logged under GetCalendarEvent; permission
                // failures are not.
                return Result.Fail(new CalendarPlatformError().CausedBy(e))
                    .Log(AnalyticsName.GetCalendarEvent, LogLevel.Information);
            }
            catch (UnauthorizedAccessException e)
            {
                return Result.Fail(new CalendarUnauthAccessError().CausedBy(e));
            }
            catch (Exception e)
            {
                return Result.Fail(new CalendarEventLoadError().CausedBy(e))
                    .Log(AnalyticsName.GetCalendarEvent, LogLevel.Information);
            }
        }

        public async Task<Result> DeleteEventAsync(CalendarEventInfo eventInfo)
        {
            // A null info, calendar id or event id all end as the not-set error in the helper.
            return await _DeleteCalendarEventAsync(eventInfo?.CalendarId, eventInfo?.CalendarEvent?.ExternalID);
        }

        /// <summary>
        /// Resolves both the calendar and the event before deleting. A missing calendar or a
        /// vanished event gives a CalendarEventDeleteError that wraps the lookup errors, and the
        /// UserCalendar row stays in place.
        /// </summary>
        private async Task<Result> _DeleteCalendarEventAsync(string calendarId, string eventId)
        {
            if (calendarId.IsNullOrEmpty() || eventId.IsNullOrEmpty())
            {
                // Fails with a plain localized message, not with the delete error type used below.
                return Result.Fail(Localizer.GetText("Err_CalendarOrEventNotSet"));
            }

            var getCalendarResult = await _GetCalendarById(calendarId);
            if (getCalendarResult.IsFailed)
            {
                return Result.Fail(new CalendarEventDeleteError(calendarId, eventId)).WithErrors(getCalendarResult.Errors);
            }
            var getEventResult = await _GetEventBytId(eventId);
            if (getEventResult.IsFailed)
            {
                return Result.Fail(new CalendarEventDeleteError(calendarId, eventId)).WithErrors(getEventResult.Errors);
            }

            try
            {
                // The platform returns whether it deleted the event; false becomes a delete error
                // and keeps the row.
                var deleteSuccessful = await CalendarCore.DeleteEventAsync(getCalendarResult.Value, getEventResult.Value);
                // remove Event/Calendar connection from "index" table, cause can't rely to be added (would solve when called after calendar events remove, but this still remains to be cleaner)
                if (deleteSuccessful)
                {
                    // The row is matched on both calendar id and event id; an absent row is not
                    // treated as an error.
                    var item = await DataContext.Value.UserCalendar.GetAsync(t => t.CalendarId == calendarId && t.EventId == eventId);
                    if (item != null)
                    {
                        await DataContext.Value.UserCalendar.DeleteAsync(item);
                    }
                    return Result.Ok();
                }
                else
                {
                    return Result.Fail(new CalendarEventDeleteError(calendarId, eventId));
                }

            }
            catch (Exception e)
            {
                // Every exception in this block, permission ones included, becomes a logged
                // CalendarEventDeleteError.
                return Result.Fail(new CalendarEventDeleteError(calendarId, eventId).CausedBy(e))
                    .Log(AnalyticsName.DeleteCalendarEvent, LogLevel.Information);
            }
        }

        /// <summary>
        /// Deletes every linked event of type T one at a time and carries on past failures. The
        /// result is Ok unless the row query failed, and its message reports the counts.
        /// </summary>
        public async Task<Result> DeleteAllEventsAsync<T>() where T : IBaseEntity
        {
            var calendarItems = await _GetUserCalendarItems<T>();
            if (calendarItems.IsFailed)
            {
                return Result.Merge(calendarItems.ToResult());
            }

            if (calendarItems.Value.IsNullOrEmpty())
            {
                // With no rows, the message is filled with zero for both counts.
                return Result.Ok().WithSuccess(Localizer.GetText("Dlg_CalendarEventsDeleted", "0", "0"));
            }

            int deleted = 0;
            int total = calendarItems.Value.Count;

            foreach (var item in calendarItems.Value)
            {
                // Each call resolves the calendar and event again and runs the permission request
                // step, so each item costs several platform calls.
                var deleteEventResult = await _DeleteCalendarEventAsync(item.CalendarId, item.EventId);
                if (deleteEventResult.IsSuccess)
                {
                    deleted++;
                }
            }

            // The arguments are total, then deleted; for example, 5 rows with 4 successful
            // deletions passes 5 and 4.
            return Result.Ok().WithSuccess(Localizer.GetText("Dlg_CalendarEventsDeleted", total, deleted));
        }

        /// <summary>
        /// Inverse of _CreateEventReminder for the exact spans it produces. Any other span, such as
        /// 45 minutes or 3 hours set elsewhere, maps to NoRemind.
        /// </summary>
        private WhenRemindTime _GetWhenRemindFrom(TimeSpan reminderTime)
        {
            if (reminderTime == TimeSpan.Zero)
            {
                return WhenRemindTime.AtTimeOfEvent;
            }
            if (reminderTime == TimeSpan.FromMinutes(5))
            {
                return WhenRemindTime.FiveMinutesBefore;
            }
            if (reminderTime == TimeSpan.FromMinutes(10))
            {
                return WhenRemindTime.TenMinutesBefore;
            }
            if (reminderTime == TimeSpan.FromMinutes(15))
            {
                return WhenRemindTime.FifteenMinutesBefore;
            }
            if (reminderTime == TimeSpan.FromMinutes(30))
            {
                return WhenRemindTime.ThirtyMinutesBefore;
            }
            if (reminderTime == TimeSpan.FromHours(1))
            {
                return WhenRemindTime.OneHourBefore;
            }
            if (reminderTime == TimeSpan.FromHours(2))
            {
                return WhenRemindTime.TwoHoursBefore;
            }
            if (reminderTime == TimeSpan.FromDays(1))
            {
                return WhenRemindTime.OneDayBefore;
            }
            if (reminderTime == TimeSpan.FromDays(2))
            {
                return WhenRemindTime.TwoDaysBefore;
            }
            if (reminderTime == TimeSpan.FromDays(7))
            {
                return WhenRemindTime.OneWeekBefore;
            }
            return WhenRemindTime.NoRemind;
        }

        /// <summary>
        /// Returns "" when the calendar feature is off and null for a null event; otherwise one
        /// line for each reminder.
        /// </summary>
        public string GetRemindersAsString(CalendarEvent calendarEvent)
        {
            // calendar functionality is not enabled on this platform -> return empty string
            if (!IsCalendarEnabled)
            {
                return "";
            }

            if (calendarEvent == null)
            {
                return null;
            }

            // This throws if Reminders is null. An event built by _CreateEvent with NoRemind
            // carries an empty list and shows the none text.
            if (!calendarEvent.Reminders.Any())
            {
                return Localizer.GetText("Lbl_ReminderNone");
            }
            
            var sb = new StringBuilder();
            foreach (var reminder in calendarEvent.Reminders)
            {
                var reminderString = string.Empty;

                // A method outside the four cases adds no text, so its line begins with the comma.
                switch (reminder.Method)
                {
                    case CalendarReminderMethod.Default:
                        reminderString += Localizer.GetText("Lbl_ReminderMethodSysDefault"); break;
                    case CalendarReminderMethod.Alert:
                        reminderString += Localizer.GetText("Lbl_ReminderMethodAlert"); break;
                    case CalendarReminderMethod.Email:
                        reminderString += Localizer.GetText("Lbl_ReminderMethodEmail"); break;
                    case CalendarReminderMethod.Sms:
                        reminderString += Localizer.GetText("Lbl_ReminderMethodSms"); break;
                }

                // The timing text is the localized description of the matched WhenRemindTime. An
                // Alert 15 minutes before gives the Alert label, a comma, then the
                // FifteenMinutesBefore text.
                reminderString += $", {Localizer.GetText(_GetWhenRemindFrom(reminder.TimeBefore).GetDescription())}";

                sb.AppendLine(reminderString);
            }
            // AppendLine leaves a trailing line break, which is trimmed here; the breaks between
            // reminders remain.
            return sb.ToString().Trim('\r','\n');
        }

        /// <summary>
        /// Returns null for NoRemind so that _CreateEvent leaves the reminder list empty; a value
        /// outside the listed members throws.
        /// </summary>
        private CalendarEventReminder _CreateEventReminder(WhenRemindTime whenRemindTime, CalendarReminderMethod reminderMethod = CalendarReminderMethod.Alert)
        {
            var reminder = new CalendarEventReminder
            {
                Method = reminderMethod
            };
            // Each member maps to one fixed span, for example OneDayBefore to one day.
            // _GetWhenRemindFrom depends on these exact values to map back.
            switch (whenRemindTime)
            {
                case WhenRemindTime.NoRemind:
                    return null;
                case WhenRemindTime.AtTimeOfEvent:
                    reminder.TimeBefore = TimeSpan.Zero;
                    break;
                case WhenRemindTime.FiveMinutesBefore:
                    reminder.TimeBefore = TimeSpan.FromMinutes(5);
                    break;
                case WhenRemindTime.TenMinutesBefore:
                    reminder.TimeBefore = TimeSpan.FromMinutes(10);
                    break;
                case WhenRemindTime.FifteenMinutesBefore:
                    reminder.TimeBefore = TimeSpan.FromMinutes(15);
                    break;
                case WhenRemindTime.ThirtyMinutesBefore:
                    reminder.TimeBefore = TimeSpan.FromMinutes(30);
                    break;
                case WhenRemindTime.OneHourBefore:
                    reminder.TimeBefore = TimeSpan.FromHours(1);
                    break;
                case WhenRemindTime.TwoHoursBefore:
                    reminder.TimeBefore = TimeSpan.FromHours(2);
                    break;
                case WhenRemindTime.OneDayBefore:
                    reminder.TimeBefore = TimeSpan.FromDays(1);
                    break;
                case WhenRemindTime.TwoDaysBefore:
                    reminder.TimeBefore = TimeSpan.FromDays(2);
                    break;
                case WhenRemindTime.OneWeekBefore:
                    reminder.TimeBefore = TimeSpan.FromDays(7);
                    break;
                default:
                    throw new UnexpectedEnumValueException<WhenRemindTime>(whenRemindTime);
            }

            return reminder;
        }


        #region User Calendar Items
        /// <summary>
        /// Loads every row of the entity's type and filters by id in memory. The type comes from
        /// the runtime class, so only MyTask and Vacation instances can match rows.
        /// </summary>
        private async Task<Result<List<UserCalendar>>> _GetUserCalendarItems<T>(T entity) where T : IBaseEntity
        {
            var supportedEntity = _GetSupportedEntity(entity);
            if (supportedEntity == SupportedEntity.MyTask)
            {
                var result = await _GetUserCalendarItems<IMyTask>();
                if (result.IsFailed)
                {
                    return result;
                }
                // Matching is on entity id only, across all calendars, so one entity can have
                // several rows.
                return Result.Ok(result.Value.Where(t => t.EntityId == entity.Id).ToList());
            }
            if (supportedEntity == SupportedEntity.Vacation)
            {
                var result = await _GetUserCalendarItems<IVacation>();
                if (result.IsFailed)
                {
                    return result;
                }
                return Result.Ok(result.Value.Where(t => t.EntityId == entity.Id).ToList());
            }
            return Result.Fail(new CalendarEntityNotSupportedError(typeof(T).Name));
        }

        // gets all UserCalendar items of the given entity type
        private async Task<Result<List<UserCalendar>>> _GetUserCalendarItems<T>() where T: IBaseEntity
        {
            // An unsupported T fails before the data context is touched.
            var supportedEntity = _GetSupportedEntity<T>();
            if (supportedEntity == SupportedEntity.NotSupportedEntity)
            {
                return Result.Fail(new CalendarEntityNotSupportedError(typeof(T).Name));
            }

            try
            {
                // Rows are matched on the text form of the enum, the same text AddEventAsync
                // writes into EntityType.
                return Result.Ok((await DataContext.Value.UserCalendar.GetAllAsync(t => t.EntityType == supportedEntity.ToString())).ToList());
            }
            catch (Exception e)
            {
                return Result.Fail(new Error("Failed to load User Calendar items").CausedBy(e))
                    .Log(AnalyticsName.DataLoad, LogLevel.Information);
            }
        }

        /// <summary>
        /// Removes every UserCalendar row of every type one at a time, then syncs the table
        /// whatever the outcome, and merges both results. The calendar events themselves are not
        /// touched.
        /// </summary>
        public async Task<Result> DeleteAllUserCalendarItemsAsync()
        {
            Result deleteResult;

            try
            {
                var items = await DataContext.Value.UserCalendar.GetAllAsync();
                foreach (var item in items)
                {
                    await DataContext.Value.UserCalendar.DeleteAsync(item);
                }
                deleteResult = Result.Ok();
            }
            catch (Exception e)
            {
                // Logged without an analytics name, unlike the other failures in this class.
                deleteResult = Result.Fail(new Error(Localizer.GetText("Err_UnlinkCalendarEventsFailed")).CausedBy(e)).Log(LogLevel.Information);
            }
            
            // Runs even after a failed delete, so errors from both steps can appear in the merged
            // result.
            var syncResult = await _SyncUserCalendarItems();
            return Result.Merge(deleteResult, syncResult);
        }
        #endregion

        #region Events Handle/UI
        /// <summary>
        /// Opens the platform's own event editor by external id; nothing happens when the feature
        /// is off or the event has no id.
        /// </summary>
        public async Task OpenEventAsync(Plugin.CrossCalendar.Abstractions.CalendarEvent calEvent)
        {
            // calendar functionality is not enabled on this platform -> return
            if (!IsCalendarEnabled)
            {
                return;
            }

            if (calEvent == null || calEvent.ExternalID.IsNullOrEmpty())
            {
                return;
            }
            await PlatformCalendarService.EditEventByPlatformUIAsync(calEvent.ExternalID);
        }




        #endregion

        #region Sync
        /// <summary>
        /// Order of checks: feature switch, auto-handle settings, permission, then the row table
        /// sync and the task and vacation passes. The three outcomes are merged, so a failing pass
        /// does not stop the others.
        /// </summary>
        public async Task<Result> SyncCalendarEventsAsync()
        {
            // calendar functionality is not enabled on this platform -> return
            if (!IsCalendarEnabled)
            {
                return Result.Ok();
            }

            // if none of the events are to be auto handled, return OK with info message
            if (!CalendarSettings.MyTaskCalendarEventsAutoHandle && !CalendarSettings.VacationCalendarEventsAutoHandle)
            {
                // When neither type is set to auto-handle, it returns a logged success carrying an
                // informational message.
                return Result.Ok().WithSuccess(Localizer.GetText("Dlg_CalendarSyncIsNotSet")).Log(AnalyticsName.CalendarSync, LogLevel.Information);
            }
            // Uses the check-only permission call, not the check-and-request one.
            if (!(await IsGrantedAsync()))
            {
                return Result.Fail(new CalendarUnauthAccessError()).Log(AnalyticsName.CalendarSync, LogLevel.Information);
            }
            // Runs before the per-type passes, which read the rows afterwards.
            var resultUserCalendarTableSync = await _SyncUserCalendarItems();
            var resultSyncMyTaskCalendarEvents = Result.Ok();

            if (CalendarSettings.MyTaskCalendarEventsAutoHandle)
            {
                resultSyncMyTaskCalendarEvents = await _SyncMyTaskCalendarEvents();
            }
            var resultSyncVacationsCalendarEvents = Result.Ok();

            if (CalendarSettings.VacationCalendarEventsAutoHandle)
            {
                resultSyncVacationsCalendarEvents = await _SyncVacationCalendarEvents();
            }
            // Merge gathers the errors and successes of all three steps into one result.
            return Result.Merge(resultUserCalendarTableSync, resultSyncMyTaskCalendarEvents, resultSyncVacationsCalendarEvents);
        }

        /// <summary>
        /// Runs the pass for one type directly, without the feature switch, the auto-handle
        /// settings or the row table sync.
        /// </summary>
        public async Task<Result> SyncEventsForEntitiesAsync<T>() where T : IBaseEntity
        {
            if (!(await IsGrantedAsync()))
            {
                return Result.Fail(new CalendarUnauthAccessError()).Log(AnalyticsName.CalendarSync, LogLevel.Information);
            }
            if (typeof(T) == typeof(IMyTask))
            {
                return await _SyncMyTaskCalendarEvents();
            }
            if (typeof(T) == typeof(IVacation))
            {
                return await _SyncVacationCalendarEvents();
            }
            return Result.Fail(new CalendarEntityNotSupportedError(typeof(T).Name));
        }

        // iOS versions 17 + won't have synced calendar service
        public bool IsCalendarEnabled
        {
            get
            {
                // Any platform other than iOS always has the feature on. On iOS only a major
                // version of 16 or lower counts: 16.7 gives true and 17.0 gives false.
                if (DeviceInfo.Platform != DevicePlatform.iOS) 
                {
                    return true;
                }

                // for ios, if running version is higher than 16.x (17 + 18)
                return DeviceInfo.Version.Major <= 16;
            }
        }

        /// <summary>
        /// A sync failure becomes a logged localized error instead of an exception, so callers can
        /// merge it with their other results.
        /// </summary>
        private async Task<Result> _SyncUserCalendarItems()
        {
            try
            {
                // sync Calendar Items - table that ensures connecting IMyTask or IVacation with "extenal" event separate from them
                await DataContext.Value.UserCalendar.SyncAsync(force: true);
                return Result.Ok();
            }
            catch (Exception e)
            {
                return Result.Fail(new Error(Localizer.GetText("Err_SyncUserCalendarTableFailed")).CausedBy(e))
                    .Log(AnalyticsName.CalendarSync, LogLevel.Information);
            }
        }

        /// <summary>
        /// Task pass: creates events for tasks with no rows, updates or deletes events for tasks
        /// that have rows, then drops rows whose task is no longer listed. Errors gather on the
        /// running result, and counts become success messages.
        /// </summary>
        private async Task<Result> _SyncMyTaskCalendarEvents()
        {
            // calendar functionality is not enabled on this platform -> return Ok 
            // result will contan AppEvents/MyTask that are supposed to have events, but they won't cause of different platform is in use,
            // but this is invisible to the user and there is no point to display warning cause this is covered in Calendar Settings
            if (!IsCalendarEnabled)
            {
                return Result.Ok();
            }

            // get user calendar items (local)
            var myTaskCalendarItemsResult = await _GetUserCalendarItems<IMyTask>();
            if (myTaskCalendarItemsResult.IsFailed)
            {
                // Merge of a single result turns the failed typed result into a plain Result with
                // the same errors.
                return Result.Merge(myTaskCalendarItemsResult.ToResult());
            }
            var myTaskCalendarItems = myTaskCalendarItemsResult.ValueOrDefault;

            // get MyTasks
            var myTasks = await MyTaskService.GetTasksAsync();
            
            if (myTasks.IsNullOrEmpty())
            {
                // With no tasks the pass stops here, so the row cleanup below does not run.
                return Result.Ok();
            }

            // get calendar config
            var calendarConfigResult = GetCalendarConfig<IMyTask>();

            var syncResult = Result.Ok();
            // The config call cannot fail for IMyTask, so its Value is read directly; an empty
            // default id makes this lookup fail.
            var calendarResult = await _GetCalendarById(calendarConfigResult.Value.DefaultCalendarId);
            if (calendarResult.IsFailed)
            {
                // no need to fail result here, with valid info message to skip all myTask event create
                syncResult.WithErrors(calendarResult.Errors);
                // With the default calendar missing, creation is skipped for every task, while
                // updates and deletions still run because they use the calendar id stored on each
                // row.
                syncResult.WithError(new CalendarNotSpecifiedError(Localizer.GetText("Ent_MyTask")));
            }

            int createdCount = 0;
            int updatedCount = 0;
            int deletedCount = 0;
            // Each task is visited once, and a task may have several rows.
            foreach (var task in myTasks)
            {
                //check if we have calendar items for given IMyTask
                var myTaskCalendarItem = myTaskCalendarItems.FindAll(x => x.EntityId == task.Id);
                // if not found and wasnt archived/deleted, create one
                if (myTaskCalendarItem.IsNullOrEmpty())
                {
                    // New events are created only when the default calendar was found and the task
                    // is not Rejected and has a start; a task without a start is skipped without
                    // an error.
                    if (calendarResult.IsSuccess && task.Status != WELDAVIK.DataModel.Enums.Confirmation.IndmConfirmationStatus.Rejected)
                    {
                        if (task.Start.HasValue)
                        {
                            // add Calendar event
                            var addEventResult = await AddEventAsync(task, calendarResult.Value, calendarConfigResult.Value.DefaultWhenRemind);
                            if (addEventResult.IsFailed)
                            {
                                syncResult.WithErrors(addEventResult.Errors);
                            }
                            else
                            {
                                createdCount++;
                            }
                        }
                    }
                }
                else
                {
                    // for each found related calendar item get event and handle it
                    foreach (var userCalItem in myTaskCalendarItem)
                    {
                        // A row whose event is gone from the device calendar is left alone: the
                        // event is not recreated and the row is not removed.
                        var calendarEventResult = await _GetEventBytId(userCalItem.EventId);
                        if (calendarEventResult.IsSuccess)
                        {
                            // A Rejected task has its event deleted and its row removed. On the
                            // next sync it has no row, and creation skips Rejected tasks, so no
                            // event returns.
                            if (task.Status == WELDAVIK.DataModel.Enums.Confirmation.IndmConfirmationStatus.Rejected)
                            {
                                var deleteResult = await _DeleteCalendarEventAsync(userCalItem.CalendarId, userCalItem.EventId);
                                if (deleteResult.IsFailed)
                                {
                                    syncResult.WithErrors(deleteResult.Errors);
                                }
                                else
                                {
                                    deletedCount++;
                                }
                            }
                            else
                            {
                                // update 
                                var updateEventResult = await UpdateEventAsync(calendarEventResult.Value, userCalItem.CalendarId, task);
                                if (updateEventResult.IsFailed)
                                {
                                    syncResult.WithErrors(updateEventResult.Errors);
                                }
                                else
                                {
                                    updatedCount++;
                                }
                            }
                        }
                    }
                }
            }

            // cleanup "deleted" -> RECORD does not exists anymore related myTask (archived) items - used just for cleanup purposes
            foreach (var userCalendarItem in myTaskCalendarItems)
            {
                // Rows pointing at a task absent from the current list are removed locally only;
                // their device events are not deleted.
                if (myTasks.Find((v) => v.Id == userCalendarItem.EntityId) == null)
                {
                    await DataContext.Value.UserCalendar.DeleteAsync(userCalendarItem);
                }
            }

            // Each non-zero count adds its own message; for example, 2 created, 0 updated and 1
            // deleted adds two messages.
            if (createdCount > 0)
            {
                syncResult.WithSuccess(Localizer.GetText("Dlg_CalendarEventsCreatedSyncInfo", createdCount));
            }
            if (updatedCount > 0)
            {
                syncResult.WithSuccess(Localizer.GetText("Dlg_CalendarEventsUpdatedSyncInfo", updatedCount));
            }
            if (deletedCount > 0)
            {
                syncResult.WithSuccess(Localizer.GetText("Dlg_CalendarEventsDeletedSyncInfo", deletedCount));
            }

            return syncResult;
        }

        /// <summary>
        /// Same shape as the task pass but driven by vacation state. This pass has no
        /// feature-switch check of its own, and vacations still in the Created state are not
        /// visited.
        /// </summary>
        private async Task<Result> _SyncVacationCalendarEvents()
        {
            
            // get user calendar items (local)
            var vacationUserCalendarItemsResult = await _GetUserCalendarItems<IVacation>();
            if (vacationUserCalendarItemsResult.IsFailed)
            {
                return Result.Merge(vacationUserCalendarItemsResult.ToResult());
            }
            var vacationUserCalendarItems = vacationUserCalendarItemsResult.ValueOrDefault;

            // get Vacations
            var vacations = await VacationService.GetVacationsAsync();
            // With no vacations the pass stops here, before the row cleanup.
            if (vacations.IsNullOrEmpty())
            {
                return Result.Ok();
            }

            var syncResult = Result.Ok();

            // get calendar config
            var calendarConfigResult = GetCalendarConfig<IVacation>();
            // As in the task pass, the IVacation config is read without a check, and a missing
            // default calendar blocks only creation.
            var calendarResult = await _GetCalendarById(calendarConfigResult.Value.DefaultCalendarId);
            if (calendarResult.IsFailed)
            {
                syncResult.WithErrors(calendarResult.Errors);
                syncResult.WithError(new CalendarNotSpecifiedError(Localizer.GetText("Ent_Vacation")));
            }

            int createdCount = 0;
            int updatedCount = 0;
            int deletedCount = 0;
            // for any vac request other then under development we need to create calendar event
            foreach (var vacation in vacations.Where(t => t.State != WELDAVIK.DataModel.Enums.VacationRequest.IndmVacationRequestState.Created))
            {
                // Only vacations past the Created state reach here. A vacation with no rows gets a
                // new event only if it is Sent or Approved and the default calendar was found.
                var userCalendarItem = vacationUserCalendarItems.FindAll(x => x.EntityId == vacation.Id);
                // if not found and wasnt archived/deleted, create one
                if (userCalendarItem.IsNullOrEmpty())
                {
                    // only add event for vacation not in refused or cancelled state
                    if (calendarResult.IsSuccess && calendarResult.Value != null && (vacation.State == WELDAVIK.DataModel.Enums.VacationRequest.IndmVacationRequestState.Sent
                                                                                    || vacation.State == WELDAVIK.DataModel.Enums.VacationRequest.IndmVacationRequestState.Approved))
                    {
                        // add Calendar event
                        var addEventResult = await AddEventAsync(vacation, calendarResult.Value, calendarConfigResult.Value.DefaultWhenRemind);
                        if (addEventResult.IsFailed)
                        {
                            syncResult.WithErrors(addEventResult.Errors);
                        }
                        else
                        {
                            createdCount++;
                        }
                    }
                }
                else
                {
                    // for each found related calendar item get event and handle it
                    foreach (var userCalItem in userCalendarItem)
                    {
                        // An event that can no longer be found is passed over, as in the task
                        // pass.
                        var calendarEventResult = await _GetEventBytId(userCalItem.EventId);
                        if (calendarEventResult.IsSuccess && calendarEventResult.Value != null)
                        {
                            // A Sent or Approved vacation has its event updated, and a Canceled or
                            // Rejected one has its event and row deleted; any other state leaves
                            // both alone.
                            if (vacation.State == WELDAVIK.DataModel.Enums.VacationRequest.IndmVacationRequestState.Sent
                                || vacation.State == WELDAVIK.DataModel.Enums.VacationRequest.IndmVacationRequestState.Approved)
                            {
                                var updateEventResult = await UpdateEventAsync(calendarEventResult.Value, userCalItem.CalendarId, vacation);
                                if (updateEventResult.IsFailed)
                                {
                                    syncResult.WithErrors(updateEventResult.Errors);
                                }
                                else
                                {
                                    updatedCount++;
                                }
                            }
                            if (vacation.State == WELDAVIK.DataModel.Enums.VacationRequest.IndmVacationRequestState.Canceled
                                || vacation.State == WELDAVIK.DataModel.Enums.VacationRequest.IndmVacationRequestState.Rejected || vacation.State == WELDAVIK.DataModel.Enums.VacationRequest.IndmVacationRequestState.Rejected)
                            {
                                // Deletion also removes the row. On the next sync the vacation has
                                // no row, and since it is neither Sent nor Approved, no new event
                                // is created.
                                var deleteResult = await _DeleteCalendarEventAsync(userCalItem.CalendarId, userCalItem.EventId);
                                if (deleteResult.IsFailed)
                                {
                                    syncResult.WithErrors(deleteResult.Errors);
                                }
                                else
                                {
                                    deletedCount++;
                                }
                            }
                        }
                    }
                }
            }

            // cleanup "deleted" -> RECORD does not exists anymore related Vacation (archived) items - used just for cleanup purposes
            foreach (var userCalendarItem in vacationUserCalendarItems)
            {
                // Rows whose vacation is absent from the list are removed locally. Rows for
                // Created vacations are kept, because those vacations are still in the list.
                if (vacations.Find((v) => v.Id == userCalendarItem.EntityId) == null)
                {
                    await DataContext.Value.UserCalendar.DeleteAsync(userCalendarItem);
                }
            }

            // The counts become the same success messages as in the task pass.
            if (createdCount > 0)
            {
                syncResult.WithSuccess(Localizer.GetText("Dlg_CalendarEventsCreatedSyncInfo", createdCount));
            }
            if (updatedCount > 0)
            {
                syncResult.WithSuccess(Localizer.GetText("Dlg_CalendarEventsUpdatedSyncInfo", updatedCount));
            }
            if (deletedCount > 0)
            {
                syncResult.WithSuccess(Localizer.GetText("Dlg_CalendarEventsDeletedSyncInfo", deletedCount));
            }
            return syncResult;
        }
        #endregion
    }
}
