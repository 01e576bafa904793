/*
 * Error result whose message is the localized text for a missing protocol upload, with the
 * protocol name inserted, using a given localizer or one resolved from the app container.
 */
using ALTEVO.CALLAREL.Client.Helpers;
using FluentResults;
using Prism.Ioc;

namespace ALTEVO.CALLAREL.Client.Services.Protocols
{
    public class ProtocolNotUploadedError : Error
    {
        public ProtocolNotUploadedError(string protocolName) : this(App.Current.Container.Resolve<ILocalizer>(), protocolName) { }

        public ProtocolNotUploadedError(ILocalizer localizer, string protocolName)
            : base(localizer.GetText("Err_ProtocolNotUploaded", protocolName)) { }
    }
}
