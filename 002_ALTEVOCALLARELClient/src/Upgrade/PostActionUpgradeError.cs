/*
 * Error for a failed post-upgrade step; its message is localized text for "Err_PostActionUpgrade"
 * with the version as argument.
 */
using FluentResults;
using Prism.DryIoc;
using Prism.Ioc;

namespace ALTEVO.CALLAREL.Client.Upgrade
{
    public class PostActionUpgradeError : Error
    {
        /// <summary>
        /// Takes the ILocalizer from the running Prism application's container instead of receiving
        /// it.
        /// </summary>
        public PostActionUpgradeError(VersionCode version) : this(((PrismApplication)PrismApplication.Current).Container.Resolve<ILocalizer>(), version) { }

        public PostActionUpgradeError(ILocalizer localizer, VersionCode version) : base(localizer.GetText("Err_PostActionUpgrade", version.ToString())) { }
    }
}
