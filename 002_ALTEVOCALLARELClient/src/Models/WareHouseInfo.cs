/*
 * Describes a warehouse location with an optional volume. Name, Volume and VolumeUnit are fixed at
 * construction, while Detail stays settable.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces;

namespace ALTEVO.CALLAREL.Client.Models
{
    public class WareHouseInfo : IWareHouseInfo
    {

        public string Name { get; }
        public decimal? Volume { get; }
        public string VolumeUnit { get; }
        /// <summary>
        /// Joins Name and Detail with a dot, adds " - " only when all four parts are present, then
        /// appends volume and unit. For example, Name "A", Detail "B", Volume 5 and VolumeUnit "m3"
        /// give "A.B - 5 m3", and with no volume and no unit the result is "A.B". The value is
        /// recomputed on each read and raises no change notification.
        /// </summary>
        public string DisplayValue
        {
            get
            {
                string firstPart = !StringExtensions.IsNullOrWhiteSpace(Name) || !StringExtensions.IsNullOrWhiteSpace(Detail) ? $"{Name}.{Detail}" : "";
                string middleValue = StringExtensions.IsNullOrWhiteSpace(Name) || StringExtensions.IsNullOrWhiteSpace(Detail) || !Volume.HasValue || StringExtensions.IsNullOrWhiteSpace(VolumeUnit) ? "" : " - ";
                string lastPart = !Volume.HasValue && VolumeUnit == null ? "" : $"{Volume} {VolumeUnit}";

                return firstPart + middleValue + lastPart;
            }
        }

        public string Detail { get; set; }

        public WareHouseInfo(string name, string detail, decimal? volume = null, string volumeUnit = null)
        {
            Name = name;
            Detail = detail;
            Volume = volume;
            VolumeUnit = volumeUnit;
        }
    }
}
