/*
 * Pairs a display name with a typed value for a selectable chip; both raise change notices when
 * set.
 */
using Prism.Mvvm;

namespace ALTEVO.CALLAREL.Client.Models
{
    public class ChipItem<T> : BindableBase
    {
        private string _name;
        private T _itemValue;

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }
        public T ItemValue
        {
            get => _itemValue;
            set => SetProperty(ref _itemValue, value);
        }
    }
}
