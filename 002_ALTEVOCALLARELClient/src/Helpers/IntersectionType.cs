namespace ALTEVO.CALLAREL.Client.Helpers
{
    /// <summary>
    /// Describes how one range overlaps another; the per-member notes compare the first range's
    /// start and end against the second range's.
    /// </summary>
    public enum IntersectionType
    {
        /// <summary>
        /// Negative so it stays apart from the overlap kinds, which count up from zero.
        /// </summary>
        None = -1,  //if no intersection
        EndsInRange = 0, //start < start && end > start && end < end
        StartsInRange = 1, //start > start && start < end && end > end
        RangesEqauled = 2,  // start == start && end == end
        ContainedInRange = 3, // start > start && end < end
        ContainsRange = 4  //start < start && end > end
    }

}
