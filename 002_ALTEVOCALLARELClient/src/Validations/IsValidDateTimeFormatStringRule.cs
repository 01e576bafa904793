/*
 * Tests a date and time format string by formatting the current time with it; the string fails if
 * formatting throws or yields only whitespace, and passes otherwise.
 */
using System;
using ALTEVO.CALLAREL.Client.Extensions;
using Forms = Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Validations
{
    public class IsValidDateTimeFormatStringRule : IValidationRule<string>
    {
        #region Properties

        public string ValidationMessage { set; get; }

        #endregion

        #region Methods

        public bool Check(string value)
        {
            var isValid = true;
            try
            {
                if (DateTime.Now.ToString(value).IsNullOrWhiteSpace())
                {
                    isValid = false;
                }
            }
            catch (Exception)
            {
                // A FormatException from an unrecognised pattern ends up here.
                isValid = false;
            }

            return isValid;
        }

        #endregion
    }
}
