/*
 * Base for bindable entities: a string Id, selection and edit flags, and change notification.
 */
using System.ComponentModel;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    public interface IBaseEntity : INotifyPropertyChanged
    {
        string Id { get; set; }
        bool IsSelected { get; set; }
        bool IsEditable { get; set; }
    }
}
