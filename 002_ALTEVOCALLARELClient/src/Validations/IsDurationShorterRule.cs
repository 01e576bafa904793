/*
 * Passes a duration string whose parsed TimeSpan is no longer than the maximum set at
 * construction; the ToDurationTimeSpan extension does the parsing.
 */
using System;
using ALTEVO.CALLAREL.Client.Extensions;

namespace ALTEVO.CALLAREL.Client.Validations
{
    internal class IsDurationShorterRule : IValidationRule<string>
    {
        #region Fields

        private readonly TimeSpan _maxDuration;

        #endregion

        #region Properties

        public string ValidationMessage { set; get; }

        #endregion

        public IsDurationShorterRule(TimeSpan maxDuration)
        {
            _maxDuration = maxDuration;
        }


        public bool Check(string value)
        {
            var duration = value.ToDurationTimeSpan();
            // The bound is inclusive, so a duration equal to the maximum passes.
            return duration <= _maxDuration;
        }
    }
}
