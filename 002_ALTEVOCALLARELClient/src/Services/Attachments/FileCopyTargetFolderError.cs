/*
 * A FluentResults error carrying the localized message for a file copy whose target folder caused
 * the failure.
 */
using FluentResults;
using Prism;
using Prism.DryIoc;
using Prism.Ioc;

namespace ALTEVO.CALLAREL.Client.Services.Attachments
{
    public class FileCopyTargetFolderError : Error
    {
        /// <summary>
        /// Resolves the localizer from the current Prism application's container, so it needs the
        /// application started.
        /// </summary>
        public FileCopyTargetFolderError()
            : this(((PrismApplication)PrismApplicationBase.Current).Container.Resolve<ILocalizer>())
        {
        }

        public FileCopyTargetFolderError(ILocalizer localizer)
            : base(localizer.GetText("Err_FileCopyTargetFolderError"))
        {
        }
    }
}
