/*
 * Metadata kinds; Request is zero and so is the default.
 */
namespace WELDAVIK.DataModel.Domain.Data
{
    public enum GedmMetadataType
    {
        Request = 0,
        Payload = 1,
        Error = 2,
        Delete = 3
    }
}
