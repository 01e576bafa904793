/*
 * Error for a failed push of pending data changes; its message is localized text for
 * "Err_PushDataChangeUpgrade" with the version as argument.
 */
using FluentResults;
using Prism.DryIoc;
using Prism.Ioc;

namespace ALTEVO.CALLAREL.Client.Upgrade
{
    public class PushDataChangeUpgradeError : Error
    {
        /// <summary>
        /// Takes the ILocalizer from the running Prism application's container instead of receiving
        /// it.
        /// </summary>
        public PushDataChangeUpgradeError(VersionCode version) : this(((PrismApplication)PrismApplication.Current).Container.Resolve<ILocalizer>(), version) { }

        public PushDataChangeUpgradeError(ILocalizer localizer, VersionCode version) : base(localizer.GetText("Err_PushDataChangeUpgrade", version.ToString())) { }
    }
}
