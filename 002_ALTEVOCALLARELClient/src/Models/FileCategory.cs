/*
 * Bindable file category holding a name, a default flag and local and global identifiers. Each
 * setter notifies bound views through SetProperty only when the value changes.
 */
using ALTEVO.CALLAREL.Client.Interfaces;

namespace ALTEVO.CALLAREL.Client.Models
{
    public class FileCategory : BaseEntity, IFileCategory
    {
        private string _name;
        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }
        private bool _isDefault;
        public bool IsDefault
        {
            get { return _isDefault; }
            set { SetProperty(ref _isDefault, value); }
        }
        private string _localId;
        public string LocalId
        {
            get { return _localId; }
            set { SetProperty(ref _localId, value); }
        }
        private string _globalId;
        public string GlobalId
        {
            get { return _globalId; }
            set { SetProperty(ref _globalId, value); }
        }
    }
}
