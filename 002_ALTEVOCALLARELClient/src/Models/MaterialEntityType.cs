/*
 * Tells whether material belongs to a service order or a project.
 */
namespace ALTEVO.CALLAREL.Client.Models
{
    public enum MaterialEntityType
    {
        ServiceOrder,
        Project
    }
}
