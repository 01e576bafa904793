/*
 * Task filter over IMyTask that adds a nullable IsAssistantRole criterion.
 */
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;

namespace ALTEVO.CALLAREL.Client.Interfaces.Filters
{
    public interface IMyTaskFilter : IBaseTaskFilter, IEntityFilter<IMyTask>
    {
        bool? IsAssistantRole { get; set; }
    }
}
