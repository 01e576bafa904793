/*
 * Pairs a WorkingTime record with an IMyTask in one object.
 */
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;


namespace ALTEVO.CALLAREL.Client.Models.NavigationParameters
{
    public class WorkingTimeParams
    {
        public WorkingTime WorkingTime { get; set; }

        public IMyTask MyTask { get; set; }
    }
}
