/*
 * FluentResults error carrying the localized "Err_SendActivityFailed" text for the given activity.
 * The ILocalizer is either passed in or resolved from the current Prism container.
 */
using ALTEVO.CALLAREL.Client.Interfaces;
using FluentResults;
using Prism.DryIoc;
using Prism.Ioc;

namespace ALTEVO.CALLAREL.Client.Models.Activities
{
    public class ActivitySendError : Error
    {
        public ActivitySendError(string activity) : this(PrismApplication.Current.Container.Resolve<ILocalizer>(), activity) { }
        public ActivitySendError(ILocalizer localizer, string activity) : base(localizer.GetText("Err_SendActivityFailed", activity)) { }
    }
}
