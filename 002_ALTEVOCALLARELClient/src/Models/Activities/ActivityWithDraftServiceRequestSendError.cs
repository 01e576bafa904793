/*
 * FluentResults error whose message is the "Err_ActivityCantSendForDraftServiceRequest" text
 * localized with the service request argument. The single-argument constructor resolves ILocalizer
 * from the current Prism container, and the other takes it directly.
 */
using ALTEVO.CALLAREL.Client.Interfaces;
using FluentResults;
using Prism.DryIoc;
using Prism.Ioc;

namespace ALTEVO.CALLAREL.Client.Models.Activities
{
    public class ActivityWithDraftServiceRequestSendError : Error
    {
        public ActivityWithDraftServiceRequestSendError(string serviceRequest) : this(PrismApplication.Current.Container.Resolve<ILocalizer>(), serviceRequest) { }
        public ActivityWithDraftServiceRequestSendError(ILocalizer localizer, string serviceRequest) : base(localizer.GetText("Err_ActivityCantSendForDraftServiceRequest", serviceRequest)) { }
    }
}
