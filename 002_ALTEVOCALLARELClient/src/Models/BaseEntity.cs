/*
 * Forms the root of these models: a bindable string id plus selection and editability flags, each
 * stored through Prism's SetProperty so that bound views are notified.
 */
using ALTEVO.CALLAREL.Client.Interfaces;
using Prism.Mvvm;

namespace ALTEVO.CALLAREL.Client.Models
{
    public class BaseEntity : BindableBase, IBaseEntity
    {
        private string _id;
        public string Id
        {
            get => _id;
            set => SetProperty(ref _id, value);
        }
        private bool _isSelected;

        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        /// <summary>
        /// New entities start editable until something sets this to false.
        /// </summary>
        private bool _isEditable = true;

        public bool IsEditable
        {
            get => _isEditable;
            set => SetProperty(ref _isEditable, value);
        }
    }
}
