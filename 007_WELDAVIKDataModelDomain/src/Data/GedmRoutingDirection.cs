namespace WELDAVIK.DataModel.Domain.Data
{
    /// <summary>
    /// ERP (0) is the default, and GedmRouting's constructor also sets ERP.
    /// </summary>
    public enum GedmRoutingDirection
    {
        ERP = 0,
        CALLAREL = 1,
        External = 2
    }
}
