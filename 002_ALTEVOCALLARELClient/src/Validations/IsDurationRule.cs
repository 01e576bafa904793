using ALTEVO.CALLAREL.Client.Extensions;

namespace ALTEVO.CALLAREL.Client.Validations
{
    public class IsDurationRule : BaseRegexRule
    {
        /// <summary>
        /// Accepts "90", "90m", "2h", "2h30m", "2h 30m" and "2 h 30 m" (as ToHoursAndMinutesString writes it);
        /// "30m 2h" and "1.5h" are rejected.
        /// </summary>
        private static readonly string _pattern = @"^(?:\d+[hm]?|(\d+[ ]*h(?:[ ]*\d+[ ]*m)))$";
        public IsDurationRule()
            : base(_pattern)
        {
        }
    }
}
