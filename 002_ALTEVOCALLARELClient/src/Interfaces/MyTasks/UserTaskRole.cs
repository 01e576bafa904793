/*
 * The user's role on a task; Normal is 0, the enum default.
 */
namespace ALTEVO.CALLAREL.Client.Interfaces.MyTasks
{
    public enum UserTaskRole
    {
        Normal, Manager, Assistant
    }
}
