/*
 * A FluentResults error whose localized message reports that no file category could be found for
 * an attachment.
 */
using FluentResults;
using Prism;
using Prism.DryIoc;
using Prism.Ioc;

namespace ALTEVO.CALLAREL.Client.Services.Attachments
{
    public class NoFileCategoryAvailableError : Error
    {
        /// <summary>
        /// Without an injected localizer, it resolves one through the running Prism application's
        /// container, which must already exist.
        /// </summary>
        public NoFileCategoryAvailableError()
            : this(((PrismApplication)PrismApplicationBase.Current).Container.Resolve<ILocalizer>())
        {
        }

        public NoFileCategoryAvailableError(ILocalizer localizer)
            : base(localizer.GetText("Err_NoFileCategoryAvailableError"))
        {
        }
    }
}
