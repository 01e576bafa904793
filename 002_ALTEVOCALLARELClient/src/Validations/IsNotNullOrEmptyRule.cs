/*
 * Fails null values and, for strings, empty or whitespace-only text; any other non-null value,
 * such as 0 or false, passes.
 */
using System;

namespace ALTEVO.CALLAREL.Client.Validations
{
    /// <summary>
    /// Does the field have text in it?
    /// </summary>
    public class IsNotNullOrEmptyRule<T> : IValidationRule<T>
    {
        public string ValidationMessage { set; get; }

        public bool Check(T value)
        {
            if ((object)value == null)
            {
                return false;
            }

            return !(typeof(T) == typeof(string) && String.IsNullOrWhiteSpace((value as string)));
        }
    }
}
