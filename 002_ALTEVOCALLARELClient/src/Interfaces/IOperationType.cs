/*
 * Operation type entity with a name, a Xamarin.Forms Color, and local and global ids beside Id.
 */
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    public interface IOperationType : IBaseEntity
    {
        string Name { get; set; }
        Color Color { get; set; }
        string LocalId { get; set; }
        string GlobalId { get; set; }
    }
}
