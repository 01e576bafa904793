/*
 * Declares a vacation type as a plain id and name pair.
 */
namespace ALTEVO.CALLAREL.Client.Interfaces.Attendance
{
    public interface IVacationType
    {
        string Id { get; set; }
        string Name { get; set; }
    }
}
