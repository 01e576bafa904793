/*
 * Operation kinds; zero is NotSet, the default for any unassigned value.
 */
namespace WELDAVIK.DataModel.Domain.Data
{
    public enum GedmDataOperationKind
    {
        NotSet = 0,
        C = 1,
        U = 2,
        D = 3
    }
}
