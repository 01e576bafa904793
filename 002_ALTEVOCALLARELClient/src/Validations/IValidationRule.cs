/*
 * Generic rule: Check tests one value, ValidationMessage holds settable text.
 */
namespace ALTEVO.CALLAREL.Client.Validations
{
    public interface IValidationRule<T>
    {
        string ValidationMessage { get; set; }

        bool Check(T value);
    }
}
