/*
 * Read-only GedmPartialMessage flag, named like GedmMetadata's settable property.
 */
namespace WELDAVIK.DataModel.Domain.Interfaces
{
    public interface IPartialMessage
    {
        bool GedmPartialMessage { get; }
    }
}
