/*
 * Builds a FluentResults error whose message is the localized "Err_DataUpdateOfTypeFailed" text
 * filled with the entity name and id; the two-argument constructor resolves ILocalizer from the
 * running Prism application's container.
 */
using FluentResults;
using Prism.DryIoc;
using Prism.Ioc;
using Prism.Navigation;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Models.BaseErrors {
    public class UpdateError : Error
    {
        #region Public Constructors
        public UpdateError(string entity, string id) : this(((PrismApplication)Application.Current).Container.Resolve<ILocalizer>(), entity, id) { }
        public UpdateError(ILocalizer localizer, string entity, string id) : base(localizer.GetText("Err_DataUpdateOfTypeFailed", entity, id)) { }

        #endregion Public Constructors
    }
}
