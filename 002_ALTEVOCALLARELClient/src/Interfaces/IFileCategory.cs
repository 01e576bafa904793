/*
 * File category entity with a name, a default flag, and local and global ids beside Id.
 */
namespace ALTEVO.CALLAREL.Client.Interfaces
{
    public interface IFileCategory : IBaseEntity
    {
        string Name { get; set; }
        bool IsDefault { get; set; }
        string LocalId { get; set; }
        string GlobalId { get; set; }
    }
}
