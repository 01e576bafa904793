/*
 * Passes an empty string, or one whose length is strictly below the limit, so with a limit of 10 a
 * ten-character string fails.
 */
using ALTEVO.CALLAREL.Client.Extensions;

namespace ALTEVO.CALLAREL.Client.Validations
{
    public class IsShorterThanRule : IValidationRule<string>
    {
        #region Fields
        private readonly int _length;
        #endregion

        #region Properties
        public string ValidationMessage { set; get; }
        #endregion

        public IsShorterThanRule(int length)
        {
            _length = length;
        }

        public bool Check(string value)
        {
            return value.IsNullOrEmpty() || value.Length < _length;
        }
    }
}
