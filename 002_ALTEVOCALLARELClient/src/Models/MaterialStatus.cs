/*
 * Material confirmation state; NotConfirmed is zero, so it is the default.
 */
namespace ALTEVO.CALLAREL.Client.Models
{
    public enum MaterialStatus
    {
        NotConfirmed,
        Confirmed
    }
}
