namespace WELDAVIK.DataModel.Domain.Data
{
    /// <summary>
    /// Normal (0) is the default, matching GedmRouting's constructor.
    /// </summary>
    public enum GedmRoutingPriority
    {
        Normal = 0,
        High = 1
    }
}
