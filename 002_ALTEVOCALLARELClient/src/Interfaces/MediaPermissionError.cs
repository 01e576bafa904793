using ALTEVO.CALLAREL.Client.Localization;

using FluentResults;

using Prism.DryIoc;
using Prism.Ioc;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    /// <summary>
    /// Fluent error indicating that an error regarding to permissions occured during work with camera.
    /// </summary>
    public class MediaPermissionError : Error
    {
        /// <summary>
        /// Ctor.
        /// </summary>
        public MediaPermissionError() : this(((PrismApplication)PrismApplication.Current).Container.Resolve<ILocalizer>()) { }

        /// <summary>
        /// Ctor.
        /// </summary>
        public MediaPermissionError(ILocalizer localizer) : base(localizer.GetText("Err_MediaPermissionError")) { }
    }
}
