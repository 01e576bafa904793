/*
 * Builds a FluentResults error whose message is the localized "Err_DataCreateOfTypeFailed" text
 * filled with the entity name; the one-argument constructor resolves ILocalizer from the running
 * Prism application's container.
 */
using FluentResults;
using Prism.DryIoc;
using Prism.Ioc;
using Prism.Navigation;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Models.BaseErrors {
    public class CreateError : Error
    {
        #region Public Constructors
        public CreateError(string entity) : this(((PrismApplication)Application.Current).Container.Resolve<ILocalizer>(), entity) { }
        public CreateError(ILocalizer localizer, string entity) : base(localizer.GetText("Err_DataCreateOfTypeFailed", entity)) { }

        #endregion Public Constructors
    }
}
