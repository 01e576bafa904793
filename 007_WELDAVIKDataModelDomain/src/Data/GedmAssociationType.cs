/*
 * Association kinds with NotSet as zero, so an unassigned field reads as NotSet.
 */
namespace WELDAVIK.DataModel.Domain.Data
{
    public enum GedmAssociationType
    {
        NotSet = 0,
        PO = 1,
        PR = 2,
        PP = 3,
        OO = 4,
        OP = 5,
        OR = 6,
        RR = 7,
        RO = 8,
        RP = 9
    }
}
