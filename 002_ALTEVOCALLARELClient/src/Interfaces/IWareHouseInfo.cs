/*
 * Declares warehouse info with a settable detail and a read-only name, display value, optional
 * volume and unit.
 */
namespace ALTEVO.CALLAREL.Client.Interfaces
{
    public interface IWareHouseInfo
    {
        string Detail { get; set; }
        string DisplayValue { get; }
        string Name { get; }
        decimal? Volume { get; }
        string VolumeUnit { get; }
    }
}
