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
    /// Material aus der Leistungserfassung
    /// </summary>
    [IsFiltered]
    [Schema(Schemas.Configuration)]
    [CreateUpdate]
    public abstract class IndmConfigurationMaterial : GedmResource, IConfigurationData
    {
        #region Initialization
        /// <summary>
        /// Init this instance.
        /// </summary>
        protected IndmConfigurationMaterial()
            : base()
        {
            // Both flags start false, so a new material needs no serial number and is
            // stock-managed until configuration says otherwise. A false value is still sent as
            // false, which differs from leaving it unset.
            IndmIsSerialNoRequired = false;
            IndmNoStock = false;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the menge einheit.
        /// </summary>
        /// <value>The menge einheit.</value>
        public GedmLocalReference IndmQuantityUnit { get; set; }
        /// <summary>
        /// Gibt an, ob diese Komponente eine Seriennummer hat
        /// </summary>
        public bool IndmIsSerialNoRequired { get; set; }
        /// <summary>
        /// Gibt an, ob diese Komponente ohne Lagerbestand geführt wird
        /// </summary>
        /// <value><c>true</c> if [indm no stock]; otherwise, <c>false</c>.</value>
        public bool IndmNoStock { get; set; }
        /// <summary>
        /// Gets or sets the menge einheit identifier.
        /// </summary>
        /// <value>The menge einheit identifier.</value>
        [ExportIgnore(true)]
        [CompareIgnore]
        [Reference(typeof(IsdmConfigurationQuantityUnit))]
        public string IndmQuantityUnitId { get; set; }
        #endregion
    }
}
