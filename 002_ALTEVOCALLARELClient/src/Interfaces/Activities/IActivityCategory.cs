/*
 * Declares an activity category as a settable string id and name pair.
 */
namespace ALTEVO.CALLAREL.Client.Interfaces.Activities
{
    public interface IActivityCategory
    {
        string Id { get; set; }
        string Name { get; set; }
    }
}
