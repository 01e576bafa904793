/*
 * A FluentResults error whose message is the localized text for the file-copy failure key.
 */
using FluentResults;
using Prism;
using Prism.DryIoc;
using Prism.Ioc;

namespace ALTEVO.CALLAREL.Client.Services.Attachments
{
    public class FileCopyError : Error
    {
        /// <summary>
        /// Takes the localizer from the running Prism application's container, so an application
        /// must already be running.
        /// </summary>
        public FileCopyError()
            : this(((PrismApplication)PrismApplicationBase.Current).Container.Resolve<ILocalizer>())
        {
        }

        public FileCopyError(ILocalizer localizer)
            : base(localizer.GetText("Err_FileCopyError"))
        {
        }
    }
}
