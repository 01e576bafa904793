using System;
using System.Collections.Generic;

namespace ALTEVO.CALLAREL.Client.Validations
{
    /// <summary>
    /// Checks a value against min and max using Comparer&lt;T&gt;.Default, so it also works for
    /// strings and other IComparable types.
    /// </summary>
    public class IsInRangeRule<T> : IValidationRule<T>
    {
        #region Backing fields

        private T _min;
        private T _max;
        private Range _range;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the validation message.
        /// </summary>
        /// <value>The validation message.</value>
        public string ValidationMessage { set; get; }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="IsInRangeRule{T}" /> class.
        /// </summary>
        /// <param name="minimum">The minimum value.</param>
        /// <param name="maximum">The maximum value.</param>
        /// <param name="range">The type of range to check against.</param>
        /// <remarks>Used for setting ranges with non-numeric types, like strings.</remarks>
        public IsInRangeRule(T minimum, T maximum, Range range = Range.Open)
        {
            _min = minimum;
            _max = maximum;
            _range = range;
        }

        #endregion

        /// <summary>
        /// Check the specified arg.
        /// </summary>
        /// <returns><c>true</c> if the value lies in the range; otherwise <c>false</c>.</returns>
        /// <param name="value">Value.</param>
        public bool Check(T value)
        {
            var comparer = Comparer<T>.Default;
            // For reference or nullable types, a null value always passes; the required rule must
            // reject it when it is mandatory.
            if (default(T) == null && value == null)
            {
                return true;
            }
            switch (_range)
            {
                // The default range is Open, so both bounds are excluded: with (1, 10), the value
                // 1 fails and 2 passes.
                case Range.Open:
                    // Min < value < Max
                    return (comparer.Compare(value, _min) > 0)
                        && (comparer.Compare(value, _max) < 0);

                case Range.Closed:
                    // Min <= value <= Max
                    return (comparer.Compare(value, _min) >= 0)
                        && (comparer.Compare(value, _max) <= 0);

                case Range.OpenClosed:
                    // Min < value <= Max
                    return (comparer.Compare(value, _min) > 0)
                        && (comparer.Compare(value, _max) <= 0);

                case Range.ClosedOpen:
                    // Min <= value < Max
                    return (comparer.Compare(value, _min) >= 0)
                        && (comparer.Compare(value, _max) < 0);

                default:
                    // Reached only for a Range value outside the four defined cases, such as a
                    // cast integer.
                    throw new ArgumentException(string.Format("Unknown parameter value {0}.", _range), nameof(_range));
            }
        }
    }
}
