using System.Collections.Generic;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Enums.Confirmation;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using WELDAVIK.DataModel.Generic;
using WELDAVIK.DataModel.Configuration.Configuration.Isdm;

namespace WELDAVIK.DataModel.Configuration.Configuration.Indm
{
    /// <summary>
    /// Anlage
    /// </summary>
    [IsFiltered]
    [Schema(Schemas.Configuration)]
    [CreateUpdate]
    public abstract class IndmConfigurationSystem : GedmResource, IConfigurationData
    {
        #region Navigation Properties
        /// <summary>
        /// Navigation Property Documents
        /// </summary>
        /// <value>Documents</value>
        public virtual ICollection<IndmConfigurationAttachment> IndmDocuments { get; set; } = new List<IndmConfigurationAttachment>();
        #endregion

        #region Constructor
        /// <summary>
        /// Init this instance.
        /// </summary>
        protected IndmConfigurationSystem()
            : base()
        {
            // Only the serial number is preset to empty. Geo code, note, location and location id
            // stay null until assigned. The documents collection is built by its initializer
            // before this body runs, so it is never null after construction unless set to null
            // later.
            IndmSerialNumber = string.Empty;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the indm geo code.
        /// </summary>
        public string IndmGeoCode { get; set; }
        /// <summary>
        /// Gets or sets the geo ort.
        /// </summary>
        /// <value>The geo ort.</value>
        public GedmLocalReference IndmLocation { get; set; }
        /// <summary>
        /// Gets or sets the indm serial number.
        /// </summary>
        /// <value>The indm serial number.</value>
        public string IndmSerialNumber { get; set; }
        /// <summary>
        /// Gets or sets the indm note.
        /// </summary>
        /// <value>The indm note.</value>
        public string IndmNote { get; set; }
        /// <summary>
        /// Gets or sets the geo ort identifier.
        /// </summary>
        /// <value>The geo ort identifier.</value>
        [ExportIgnore(true)]
        [CompareIgnore]
        [Reference(typeof(IsdmConfigurationContact))]
        public string IndmLocationId { get; set; }
        #endregion
    }
}
