using System;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    /// <summary>
    /// Settings for media name.
    /// </summary>
    public class MediaNameOptions
    {
        private string _displayFileName;

        /// <summary>
        /// Display image name. Support patterns like &lt;Date&gt;, &lt;Time&gt;.
        /// </summary>
        public string DisplayFileName
        {
            // Placeholders are replaced on each read, so two reads can give different times. For
            // 2024-03-05 14:07:09, "<Date>_<Time>" becomes "20240305_140709".
            get
            {
                var d = DateTime.Now;
                return _displayFileName.Replace("<Date>", d.ToString("yyyyMMdd")).Replace("<Time>", d.ToString("HHmmss"));
            }
            set => _displayFileName = value;
        }

        /// <summary>
        /// Counter.
        /// </summary>
        public int Counter { get; set; }
    }
}
