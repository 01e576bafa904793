/*
 * Converts double to float while clamping out-of-range and infinite values to float.MaxValue or
 * MinValue; NaN stays NaN. It also compares doubles within a strict tolerance, so a precision of 0
 * never matches.
 */
using System;

namespace ALTEVO.CALLAREL.Client.Extensions
{
    public static class DoubleExtensions
    {
        public static float ToFloat(this double d)
        {
            if (float.IsPositiveInfinity((float)d))
            {
                return float.MaxValue;
            }

            if (float.IsNegativeInfinity((float)d))
            {
                return float.MinValue;
            }

            return (float)d;
        }

        public static bool AlmostEqualTo(this double value1, double value2, double precision)
        {
            return Math.Abs(value1 - value2) < precision;
        }
    }
}
