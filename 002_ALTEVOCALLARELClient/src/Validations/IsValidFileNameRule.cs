/*
 * Passes a non-null name that contains none of the platform's invalid file name characters and
 * none of the application's extra list; the combined set is rebuilt on every call.
 */
using System.IO;
using System.Linq;
using ALTEVO.CALLAREL.Client.Helpers;

namespace ALTEVO.CALLAREL.Client.Validations
{
    public class IsValidFileNameRule : IValidationRule<string>
    {
        #region Properties
        public string ValidationMessage { set; get; }
        #endregion

        public bool Check(string value)
        {
            var invalidChars = Path.GetInvalidFileNameChars().Union(AppConstants.CommonInvalidFileNameChars).ToArray();
            return value != null && value.IndexOfAny(invalidChars) < 0;
        }
    }
}
