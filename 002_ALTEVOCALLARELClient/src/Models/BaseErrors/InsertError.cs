/*
 * Builds a FluentResults error whose message is the localized "Err_DataInsertOfTypeFailed" text
 * filled with the entity name; the one-argument constructor resolves ILocalizer from the running
 * Prism application's container.
 */
using FluentResults;
using Prism.DryIoc;
using Prism.Ioc;
using Prism.Navigation;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Models.BaseErrors {
    public class InsertError : Error
    {
        #region Public Constructors
        public InsertError(string entity) : this(((PrismApplication)Application.Current).Container.Resolve<ILocalizer>(), entity) { }
        public InsertError(ILocalizer localizer, string entity) : base(localizer.GetText("Err_DataInsertOfTypeFailed", entity)) { }

        #endregion Public Constructors
    }
}
