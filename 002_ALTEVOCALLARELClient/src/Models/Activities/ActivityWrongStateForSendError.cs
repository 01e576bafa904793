/*
 * FluentResults error built from the localized "Err_ActivityWrongStateForSend" text and the
 * activity argument. The two-argument form takes the ILocalizer directly instead of resolving it
 * from the Prism container.
 */
using ALTEVO.CALLAREL.Client.Interfaces;
using FluentResults;
using Prism.DryIoc;
using Prism.Ioc;

namespace ALTEVO.CALLAREL.Client.Models.Activities
{
    public class ActivityWrongStateForSendError : Error
    {
        public ActivityWrongStateForSendError(string activity) : this(PrismApplication.Current.Container.Resolve<ILocalizer>(), activity) { }
        public ActivityWrongStateForSendError(ILocalizer localizer, string activity) : base(localizer.GetText("Err_ActivityWrongStateForSend", activity)) { }
    }
}
