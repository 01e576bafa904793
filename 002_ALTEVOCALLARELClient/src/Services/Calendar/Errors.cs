/*
 * Defines calendar error types as FluentResults errors whose messages come from the localizer by
 * resource key. Each type has two constructors. One takes the localizer directly. The other takes
 * only the message arguments and fetches the localizer from the running Prism application's
 * container before chaining to the first. Callers outside a running PrismApplication need the
 * localizer-taking overloads, because the cast of PrismApplication.Current cannot succeed there.
 */
using FluentResults;
using Prism.DryIoc;
using Prism.Ioc;

namespace ALTEVO.CALLAREL.Client.Services.Calendar
{
    /// <summary>
    /// Error with no arguments; its message is the localized text for the unauthorized-access key.
    /// </summary>
    public class CalendarUnauthAccessError : Error
    {
        /// <summary>
        /// Casts PrismApplication.Current and resolves ILocalizer from its container, then
        /// delegates to the overload below, so the localizer lookup sits in one place per type.
        /// </summary>
        public CalendarUnauthAccessError() : this(((PrismApplication)PrismApplication.Current).Container.Resolve<ILocalizer>())
        {

        }

        /// <summary>
        /// Lets a caller hand in the localizer directly, so building the error needs no application
        /// container.
        /// </summary>
        public CalendarUnauthAccessError(ILocalizer localizer) : base(localizer.GetText("Err_CalendarUnauthorizedAccess"))
        {

        }
    }
    public class CalendarLoadError : Error
    {
        public CalendarLoadError(string calendar) : this(((PrismApplication)PrismApplication.Current).Container.Resolve<ILocalizer>(), calendar)
        {

        }

        /// <summary>
        /// The calendar name goes to the localizer together with the key, and the returned text
        /// becomes the FluentResults message.
        /// </summary>
        public CalendarLoadError(ILocalizer localizer, string calendar) : base(localizer.GetText("Err_CalendarLoad", calendar))
        {

        }
    }

    public class CalendarUpsertError : Error
    {
        public CalendarUpsertError(string calendarName) : this(((PrismApplication)PrismApplication.Current).Container.Resolve<ILocalizer>(), calendarName)
        {

        }

        /// <summary>
        /// The key used here is the create-error one even though the type covers upserts, so
        /// inserts and updates report the same text.
        /// </summary>
        public CalendarUpsertError(ILocalizer localizer, string calendarName) : base(localizer.GetText("Err_CalendarCreateError", calendarName))
        {

        }
    }

    public class CalendarPlatformError : Error
    {
        public CalendarPlatformError() : this(((PrismApplication)PrismApplication.Current).Container.Resolve<ILocalizer>())
        {

        }

        public CalendarPlatformError(ILocalizer localizer) : base(localizer.GetText("Err_CalendarPlatformError"))
        {

        }
    }

    public class CalendarNotFoundError : Error
    {
        /// <summary>
        /// The name is optional, so null can reach the localizer as the message argument.
        /// </summary>
        public CalendarNotFoundError(string calendarName = null) : this(((PrismApplication)PrismApplication.Current).Container.Resolve<ILocalizer>(), calendarName)
        {

        }

        public CalendarNotFoundError(ILocalizer localizer, string calendarName) : base(localizer.GetText("Err_CalendarNotFound", calendarName))
        {

        }
    }

    public class CalendarNotSpecifiedError : Error
    {
        /// <summary>
        /// The setFor argument is handed to the localizer with the not-set key, so the message
        /// names what still lacks a calendar.
        /// </summary>
        public CalendarNotSpecifiedError(string setFor) : this(((PrismApplication)PrismApplication.Current).Container.Resolve<ILocalizer>(), setFor)
        {

        }

        public CalendarNotSpecifiedError(ILocalizer localizer, string setFor) : base(localizer.GetText("Err_CalendarNotSetError", setFor))
        {
        }
    }

    public class CalendarDeleteError : Error
    {
        public CalendarDeleteError(string calendarName, bool isReadonly = false) : this(((PrismApplication)PrismApplication.Current).Container.Resolve<ILocalizer>(), calendarName, isReadonly)
        {

        }

        /// <summary>
        /// The flag picks between two keys: true gives the read-only delete text and false gives
        /// the general delete text, both with the calendar name as argument.
        /// </summary>
        public CalendarDeleteError(ILocalizer localizer, string calendarName, bool isReadonly = false)
            : base(isReadonly ? localizer.GetText("Err_CalendarReadonlyDeleteError", calendarName) : localizer.GetText("Err_CalendarDeleteError", calendarName))
        {

        }
    }

    public class CalendarEventNotFoundError : Error
    {
        public CalendarEventNotFoundError() : this(((PrismApplication)PrismApplication.Current).Container.Resolve<ILocalizer>())
        {

        }

        public CalendarEventNotFoundError(ILocalizer localizer) : base(localizer.GetText("Err_CalendarEventNotFound"))
        {

        }
    }

    public class CalendarEntityNotSupportedError : Error
    {
        public CalendarEntityNotSupportedError(string notSupportedEntity) : this(((PrismApplication)PrismApplication.Current).Container.Resolve<ILocalizer>(), notSupportedEntity)
        {

        }

        public CalendarEntityNotSupportedError(ILocalizer localizer, string notSupportedEntity) : base(localizer.GetText("Err_CalendarEnityNotSupported", notSupportedEntity))
        {

        }
    }

    public class CalendarEventLoadError : Error
    {
        public CalendarEventLoadError() : this(((PrismApplication)PrismApplication.Current).Container.Resolve<ILocalizer>())
        {

        }

        public CalendarEventLoadError(ILocalizer localizer) : base(localizer.GetText("Err_CalendarEventLoad"))
        {

        }
    }

    public class CalendarEventDoesntExist : Error
    {
        public CalendarEventDoesntExist() : this(((PrismApplication)PrismApplication.Current).Container.Resolve<ILocalizer>())
        {

        }

        public CalendarEventDoesntExist(ILocalizer localizer) : base(localizer.GetText("Err_CalendarEventDoesntExist"))
        {

        }
    }

    public class CalendarEventUpsertError : Error
    {
        public CalendarEventUpsertError() : this(((PrismApplication)PrismApplication.Current).Container.Resolve<ILocalizer>())
        {

        }

        public CalendarEventUpsertError(ILocalizer localizer) : base(localizer.GetText("Err_CalendarEventUpsert"))
        {

        }
    }

    public class CalendarEventDeleteError : Error
    {
        public CalendarEventDeleteError(string calendarId, string eventId) : this(((PrismApplication)PrismApplication.Current).Container.Resolve<ILocalizer>(), calendarId, eventId)
        {

        }
        /// <summary>
        /// The arguments reach the localizer with the event id first and the calendar id second,
        /// the reverse of the parameter order.
        /// </summary>
        public CalendarEventDeleteError(ILocalizer localizer, string calendarId, string eventId) : base(localizer.GetText("Err_CalendarEventDelete", eventId, calendarId))
        {

        }
    }

    public class CalendarEventStartNotSpecifiedError : Error
    {
        public CalendarEventStartNotSpecifiedError(string entityName) : this(((PrismApplication)PrismApplication.Current).Container.Resolve<ILocalizer>(), entityName)
        {

        }

        /// <summary>
        /// The entity name is the only message argument for the missing-start text.
        /// </summary>
        public CalendarEventStartNotSpecifiedError(ILocalizer localizer, string entityName) : base(localizer.GetText("Err_CalendarEventStartNotSpecified", entityName))
        {

        }
    }
}
