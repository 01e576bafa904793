/*
 * FluentResults error types whose messages are localized texts. Each passes a resource key and its
 * arguments to ILocalizer.GetText and hands the result to Error as the message. Every type has a
 * short constructor that resolves ILocalizer from PrismApplication.Current.Container, so it
 * depends on the Prism application and its container being in place. Each also has an overload
 * that takes the localizer directly.
 */
using ALTEVO.CALLAREL.Client.Interfaces;
using FluentResults;
using Prism.DryIoc;
using Prism.Ioc;

namespace ALTEVO.CALLAREL.Client.Models.BaseErrors
{
    /// <summary>
    /// DeleteError and LoadError take an entity name plus an id, while DeleteDeniedError and
    /// LoadDataError take only the entity text.
    /// </summary>
    public class DeleteError : Error
    {
        public DeleteError(string entity, string id) : this(PrismApplication.Current.Container.Resolve<ILocalizer>(), entity, id) { }
        public DeleteError(ILocalizer localizer, string entity, string id) : base(localizer.GetText("Err_DataDeleteOfTypeFailed", entity, id)) { }
    }

    public class DeleteDeniedError : Error
    {
        public DeleteDeniedError(string entity) : this(PrismApplication.Current.Container.Resolve<ILocalizer>(), entity) { }
        public DeleteDeniedError(ILocalizer localizer, string entity) : base(localizer.GetText("Err_DataDeleteDenied", entity)) { }
    }

    public class LoadError : Error
    {
        public LoadError(string entity, string id) : this(PrismApplication.Current.Container.Resolve<ILocalizer>(), entity, id) { }
        public LoadError(ILocalizer localizer, string entity, string id) : base(localizer.GetText("Err_DataLoadOfTypeFailed", entity, id)) { }
    }

    public class LoadDataError : Error
    {
        public LoadDataError(string entities) : this(PrismApplication.Current.Container.Resolve<ILocalizer>(), entities) { }
        public LoadDataError(ILocalizer localizer, string entities) : base(localizer.GetText("Err_LoadOfEntitiesFailed", entities)) { }
    }

    /// <summary>
    /// RecordIsUnknownError takes an entity and a name, RecordNotFoundError an entity and an id,
    /// and RecordIsNullError only the entity.
    /// </summary>
    public class RecordIsUnknownError : Error
    {
        public RecordIsUnknownError(string entity, string name) : this(PrismApplication.Current.Container.Resolve<ILocalizer>(), entity, name) { }
        public RecordIsUnknownError(ILocalizer localizer, string entity, string name) : base(localizer.GetText("Err_RecordIsUnknown", entity, name)) { }
    }

    public class RecordIsNullError : Error
    {
        public RecordIsNullError(string entity) : this(PrismApplication.Current.Container.Resolve<ILocalizer>(), entity) { }
        public RecordIsNullError(ILocalizer localizer, string entity) : base(localizer.GetText("Err_RecordIsNull", entity)) { }
    }

    public class RecordNotFoundError : Error
    {
        public RecordNotFoundError(string entity, string id) : this(PrismApplication.Current.Container.Resolve<ILocalizer>(), entity, id) { }
        public RecordNotFoundError(ILocalizer localizer, string entity, string id) : base(localizer.GetText("Err_RecordNotFound", entity, id)) { }
    }

    /// <summary>
    /// The only type here with no message arguments. Its text comes from the
    /// "Msg_UserNotConfigured" key, a Msg_ entry rather than an Err_ one.
    /// </summary>
    public class UserNotAssignedToEmployeeError : Error
    {
        public UserNotAssignedToEmployeeError() : this(PrismApplication.Current.Container.Resolve<ILocalizer>()) { }
        public UserNotAssignedToEmployeeError(ILocalizer localizer) : base(localizer.GetText("Msg_UserNotConfigured")) { }
    }
}
