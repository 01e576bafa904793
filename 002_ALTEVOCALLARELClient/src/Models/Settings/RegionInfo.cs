using System;

namespace ALTEVO.CALLAREL.Client.Models.Settings
{
    /// <summary>
    /// One instance of a tab region on a page; the counter keeps the names of repeated instances
    /// of the same region key apart.
    /// </summary>
    public class RegionInfo
    {
        public string RegionKey { get; set; }
        public int RegionCounter { get; set; }
        public string RegionName => $"{RegionKey}_{RegionCounter}";
        public Type RegionRelatedViewType { get; set; }
        public bool ViewsRegistered { get; set; }
        public bool IsObsolete { get; set; }
    }
}
