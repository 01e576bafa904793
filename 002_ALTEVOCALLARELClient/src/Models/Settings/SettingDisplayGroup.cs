/*
 * Builds a bindable tree of settings, where each node holds one Value and a list of child nodes of
 * the same type.
 */
using Prism.Mvvm;
using System.Collections.Generic;

namespace ALTEVO.CALLAREL.Client.Models.Settings
{
    /// <summary>
    /// The type parameter is named ISettingDisplayItem, so inside this class that name means the
    /// supplied type argument, not an interface.
    /// </summary>
    public class SettingDisplayGroup<ISettingDisplayItem> : BindableBase
    {
        private ISettingDisplayItem _value;

        public ISettingDisplayItem Value
        {
            get { return _value; }
            set { SetProperty(ref _value, value); }
        }
        private List<SettingDisplayGroup<ISettingDisplayItem>> _childs;

        public List<SettingDisplayGroup<ISettingDisplayItem>> Childs
        {
            get { return _childs; }
            set { SetProperty(ref _childs, value); }
        }
    }
}
