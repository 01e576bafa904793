/*
 * Plain operation kinds, not flags; Insert is zero and thus the default.
 */
namespace WELDAVIK.DataModel.Domain.Enums
{
    public enum OperationType
    {
        Insert = 0,
        Update = 1,
        Delete = 2,
        Select = 3
    }
}
