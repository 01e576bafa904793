/*
 * Checks that a numeric value can be stored as a table number without losing precision. Long,
 * ulong and double values, and decimals without a fraction, must lie within plus or minus 2^53.
 * Decimals with a fractional part are held to the smaller fifteen-digit bound.
 */
using System;

namespace ALTEVO.CALLAREL.Client.Validations
{
    public partial class IsInAzureRangeRule<T> : IValidationRule<T>
    {
        #region Fields
        
        // Limit values
        // Azure supports doubles up to 9,007,199,254,740,992.
        // https://www.odata.org/documentation/odata-version-3-0/json-verbose-format/
        // https://docs.microsoft.com/en-us/previous-versions/azure/reference/dd179338(v=azure.100)?redirectedfrom=MSDN
        private static readonly long maxLongMagnitude = 9007199254740992;
        private static readonly ulong maxUnsignedLongMagnitude = 9007199254740992;
        private static readonly decimal maxDecimalNotWholeNumberMagnitude = 999999999999999;

        #endregion

        #region Properties 

        public string ValidationMessage { set; get; }

        #endregion Properties

        public IsInAzureRangeRule() { }

        /// <summary>
        /// Integers must fit the exactly representable range; decimals with a fraction must keep
        /// within fifteen digits. A null value passes.
        /// </summary>
        public bool Check(T value)
        {
            switch (value)
            {
                case long l:
                    return l >= -(long)maxLongMagnitude && l <= (long)maxLongMagnitude;
                case ulong ul:
                    return ul <= maxUnsignedLongMagnitude;
                case decimal d:
                    // Example: 2.5m truncates to 2, which differs from 2.5, so it is compared with
                    // 999999999999999; 10m equals its truncation and is compared with 2^53.
                    return decimal.Truncate(d) == d ? Math.Abs(d) <= maxLongMagnitude : Math.Abs(d) <= maxDecimalNotWholeNumberMagnitude;
                case double db:
                    // NaN fails because every comparison with it is false, and a fractional double
                    // gets the same bound as a whole one.
                    return Math.Abs(db) <= maxLongMagnitude;
                default:
                    // Types without a case here, such as int or float, pass unchecked.
                    return true;
            }
        }
    }
}
