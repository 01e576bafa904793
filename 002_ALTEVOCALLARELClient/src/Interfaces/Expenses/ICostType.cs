/*
 * Declares an expense cost type as an id and name pair.
 */
namespace ALTEVO.CALLAREL.Client.Interfaces.Expenses
{
    public interface ICostType
    {
        string Id { get; set; }
        string Name { get; set; }
    }
}
