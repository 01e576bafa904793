/*
 * Error result carrying the localized text for key Err_SignedProtocolIsWrite, taken from a given
 * localizer or from one resolved from the app container.
 */
using ALTEVO.CALLAREL.Client.Helpers;
using FluentResults;
using Prism.Ioc;

namespace ALTEVO.CALLAREL.Client.Services.Protocols
{
    public class SignedProtocolWriteError : Error
    {
        public SignedProtocolWriteError() : this(App.Current.Container.Resolve<ILocalizer>()) { }

        public SignedProtocolWriteError(ILocalizer localizer) : base(localizer.GetText("Err_SignedProtocolIsWrite")) { }
    }
}
