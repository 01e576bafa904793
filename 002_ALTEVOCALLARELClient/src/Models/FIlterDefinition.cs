using System;

namespace ALTEVO.CALLAREL.Client.Models
{
    /// <summary>
    /// Plain class with no change notice. IsActive is private, so only code inside this class can
    /// read or set it.
    /// </summary>
    public class FIlterDefinition
    {
        public string DisplayName { get; set; }
        public string PageName { get; set; }
        /// <summary>
        /// Function witch will be applied to the List as a filter source
        /// </summary>
        public Predicate<object> Predicate { get; set; }
        /// <summary>
        /// Indicates if filter is selected.
        /// </summary>
        private bool IsActive { get; set; }
    }
}
