/*
 * Describes a batch number with an optional volume and unit; only Number is settable.
 */
namespace ALTEVO.CALLAREL.Client.Interfaces
{
    public interface IBatchNumberInfo
    {
        string DisplayValue { get; }
        string Number { get; set; }
        decimal? Volume { get; }
        string VolumeUnit { get; }
    }
}
