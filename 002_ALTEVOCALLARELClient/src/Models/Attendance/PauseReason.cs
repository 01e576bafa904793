/*
 * Named entity, used as TimeTrack.PauseReason, whose Name setter notifies bindings.
 */
namespace ALTEVO.CALLAREL.Client.Models.Attendance
{
    public class PauseReason : BaseEntity
    {
        private string _name;

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }
    }
}
