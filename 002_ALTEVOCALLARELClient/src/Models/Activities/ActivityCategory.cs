/*
 * Bindable id and name pair for an activity category. Each setter goes through Prism's
 * SetProperty, which raises PropertyChanged only when the new value differs.
 */
using ALTEVO.CALLAREL.Client.Interfaces.Activities;
using Prism.Mvvm;

namespace ALTEVO.CALLAREL.Client.Models.Activities
{
    public class ActivityCategory : BindableBase, IActivityCategory
    {
        private string _id;
        private string _name;

        public string Id
        {
            get => _id;
            set => SetProperty(ref _id, value);
        }

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

    }
}
