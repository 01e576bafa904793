/*
 * Tests a string against a regular expression fixed at construction. A null value, an empty
 * pattern or any exception thrown while matching counts as a failure.
 */
using System.Text.RegularExpressions;

namespace ALTEVO.CALLAREL.Client.Validations
{
    public class BaseRegexRule : IValidationRule<string>
    {
        private string _pattern;

        public string ValidationMessage { get; set; }

        public BaseRegexRule(string pattern)
        {
            _pattern = pattern;
        }

        public bool Check(string value)
        {
            if (value == null || string.IsNullOrEmpty(_pattern))
            {
                return false;
            }

            try
            {
                // An unanchored pattern matches anywhere in the value, so anchor it with ^ and $
                // to test the whole string.
                return Regex.Match(value, _pattern).Success;
            }
            catch
            {
                return false;
            }
        }
    }
}
