/*
 * Declares a reusable activity template with a name, a note, processor and category ids, and the
 * resolved category and processor objects.
 */
namespace ALTEVO.CALLAREL.Client.Interfaces.Activities
{
    public interface IActivityTemplate
    {
        string Id { get; set; }
        string Name { get; set; }
        string Note { get; set; }
        string ProcessorId { get; set; }
        string CategoryId { get; set; }

        IActivityCategory Category { get; set; }
        IEmployee Processor { get; set; }
    }
}
