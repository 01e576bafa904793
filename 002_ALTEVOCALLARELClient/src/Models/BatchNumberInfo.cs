/*
 * Holds a batch number with an optional volume and unit. Only Number can change after
 * construction, and DisplayValue joins the three parts into one label.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces;

namespace ALTEVO.CALLAREL.Client.Models
{
    public class BatchNumberInfo : IBatchNumberInfo
    {
        public BatchNumberInfo(string number, decimal? volume, string volumeUnit)
        {
            Number = number;
            Volume = volume;
            VolumeUnit = volumeUnit;
        }

        public string Number { get; set;  }

        public decimal? Volume { get; }

        public string VolumeUnit { get; }

        /// <summary>
        /// A blank number shows as "N/A". The suffix is dropped only when both volume and unit are
        /// null. For example "B12", 5 and "kg" give "B12 - 5 kg", while a null volume with unit
        /// "kg" gives "N/A -  kg" when the number is blank.
        /// </summary>
        public string DisplayValue 
        { 
            get 
            {
                return (Number.IsNullOrWhiteSpace() ? "N/A" : Number) +
                    (!Volume.HasValue && VolumeUnit == null ? 
                        "" :
                        string.Format(" - {0} {1}", Volume, VolumeUnit));
            } 
        }
    }
}
