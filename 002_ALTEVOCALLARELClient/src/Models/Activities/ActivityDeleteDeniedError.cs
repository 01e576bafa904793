/*
 * FluentResults error whose message is the localized "Err_ActivityDeleteDenied" text filled with
 * the activity. The one-argument constructor resolves ILocalizer from the running Prism container.
 */
using ALTEVO.CALLAREL.Client.Interfaces;
using FluentResults;
using Prism.DryIoc;
using Prism.Ioc;

namespace ALTEVO.CALLAREL.Client.Models.Activities
{
    public class ActivityDeleteDeniedError : Error
    {
        public ActivityDeleteDeniedError(string activity) : this(PrismApplication.Current.Container.Resolve<ILocalizer>(), activity) { }
        public ActivityDeleteDeniedError(ILocalizer localizer, string activity) : base(localizer.GetText("Err_ActivityDeleteDenied", activity)) { }
    }
}
