/*
 * Settable IsValid flag paired with a read-only IsNotValid flag.
 */
namespace ALTEVO.CALLAREL.Client.Validations
{

    public interface IValidity
    {
        bool IsValid { get; set; }
        bool IsNotValid { get; }
    }
}
