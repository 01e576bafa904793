/*
 * Names a note type and flags whether it is external, as a bindable model whose setters raise
 * change events through Prism's SetProperty.
 */
using Prism.Mvvm;

namespace ALTEVO.CALLAREL.Client.Models
{
    public class NoteTypeDescription : BindableBase
    {
        #region Private Properties

        private string _name;
        private bool _isExternal;

        #endregion

        #region Public Properties

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        /// <summary>
        /// Note is visuble to customer if externaly.
        /// </summary>
        public bool IsExternal
        {
            get => _isExternal;
            set => SetProperty(ref _isExternal, value);
        }

        #endregion
    }
}
