/*
 * Declares a task filter that adds an assistant name to the base task filter criteria.
 */
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;

namespace ALTEVO.CALLAREL.Client.Interfaces.Filters
{
    public interface IAssistantTaskFilter : IBaseTaskFilter, IEntityFilter<IMyTask>
    {
        string AssistantName { get; set; }
    }
}
