/*
 * Error saying no old data context was specified for a version; its message is localized text for
 * "Err_OldDataContextIsNotSpecified" with the version as argument.
 */
using FluentResults;
using Prism.DryIoc;
using Prism.Ioc;

namespace ALTEVO.CALLAREL.Client.Upgrade
{
    public class OldDataContextIsNotSpecifiedError : Error
    {
        /// <summary>
        /// Takes the ILocalizer from the running Prism application's container, so it works only
        /// once that application exists.
        /// </summary>
        public OldDataContextIsNotSpecifiedError(VersionCode version) : this(((PrismApplication)PrismApplication.Current).Container.Resolve<ILocalizer>(), version) { }

        public OldDataContextIsNotSpecifiedError(ILocalizer localizer, VersionCode version) : base(localizer.GetText("Err_OldDataContextIsNotSpecified", version.ToString())) { }
    }
}
