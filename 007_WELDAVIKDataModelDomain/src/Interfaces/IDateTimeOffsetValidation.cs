/*
 * Lets a record decide, for each named UTC-offset property, whether it may be imported.
 */
namespace WELDAVIK.DataModel.Domain.Interfaces
{
    public interface IDateTimeOffsetValidation
    {
        bool CanImportUtcOffset(string utcOffsetPropertyName);
    }
}
