/*
 * Chooses which contact number to dial: any, phone or mobile.
 */
namespace ALTEVO.CALLAREL.Client.Interfaces
{
    public enum DialToEnum
    {
        Any = 0,
        Phone = 1,
        Mobile = 2
    }
}
