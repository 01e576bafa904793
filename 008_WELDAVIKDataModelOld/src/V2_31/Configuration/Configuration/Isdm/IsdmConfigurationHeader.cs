using System.Collections.Generic;
using WELDAVIK.DataModel.Old.V2_31.Configuration.Configuration.Indm;
using WELDAVIK.DataModel.Domain.Attributes;

namespace WELDAVIK.DataModel.Old.V2_31.Configuration.Configuration.Isdm
{
    /// <summary>
    /// Header
    /// </summary>
    [Schema("Configuration")]
    [MappingIgnore]
    [AllowPartial]
    [CreateUpdate]
    [Header]
    public class IsdmConfigurationHeader : IndmConfigurationHeader
    {
        /// <summary>
        /// Contacts
        /// </summary>
        public virtual ICollection<IsdmConfigurationContact> IsdmConfigurationContacts { get; set; } = new List<IsdmConfigurationContact>();
        /// <summary>
        /// Materials
        /// </summary>
        public virtual ICollection<IsdmConfigurationMaterial> IsdmConfigurationMaterials { get; set; } = new List<IsdmConfigurationMaterial>();
        /// <summary>
        /// Quantity units
        /// </summary>
        public virtual ICollection<IsdmConfigurationQuantityUnit> IsdmConfigurationQuantityUnits { get; set; } = new List<IsdmConfigurationQuantityUnit>();
        /// <summary>
        /// Statuses
        /// </summary>
        public virtual ICollection<IsdmConfigurationStatus> IsdmConfigurationStatuses { get; set; } = new List<IsdmConfigurationStatus>();
        /// <summary>
        /// Currencies
        /// </summary>
        public virtual ICollection<IsdmConfigurationCurrency> IsdmConfigurationCurrencies { get; set; } = new List<IsdmConfigurationCurrency>();
        /// <summary>
        /// Operation types
        /// </summary>
        public virtual ICollection<IsdmConfigurationOperationType> IsdmConfigurationOperationTypes { get; set; } = new List<IsdmConfigurationOperationType>();
        /// <summary>
        /// File categories
        /// </summary>
        public virtual ICollection<IsdmConfigurationFileCategory> IsdmConfigurationFileCategories { get; set; } = new List<IsdmConfigurationFileCategory>();
        /// <summary>
        /// Systems
        /// </summary>
        public virtual ICollection<IsdmConfigurationSystem> IsdmConfigurationSystems { get; set; } = new List<IsdmConfigurationSystem>();
        /// <summary>
        /// Employee resources
        /// </summary>
        public virtual ICollection<IsdmConfigurationEmployeeResource> IsdmConfigurationEmployeeResources { get; set; } = new List<IsdmConfigurationEmployeeResource>();
        /// <summary>
        /// Time pause reasons
        /// </summary>
        public virtual ICollection<IsdmConfigurationTimePauseReason> IsdmConfigurationTimePauseReasons { get; set; } = new List<IsdmConfigurationTimePauseReason>();

        /// <summary>
        /// Service Codes
        /// </summary>
        public virtual ICollection<IsdmConfigurationServiceCode> IsdmConfigurationServiceCodes { get; set; } = new List<IsdmConfigurationServiceCode>();

        /// <summary>
        /// Vacation type
        /// </summary>
        public virtual ICollection<IsdmConfigurationVacationType> IsdmConfigurationVacationTypes { get; set; } = new List<IsdmConfigurationVacationType>();

        /// <summary>
        /// Activity categories
        /// </summary>
        public virtual ICollection<IsdmConfigurationActivityCategory> IsdmConfigurationActivityCategories { get; set; } = new List<IsdmConfigurationActivityCategory>();

        /// <summary>
        /// Activity templates
        /// </summary>
        public virtual ICollection<IsdmConfigurationActivityTemplate> IsdmConfigurationActivityTemplates { get; set; } = new List<IsdmConfigurationActivityTemplate>();

        /// <summary>
        /// Cost types
        /// </summary>
        public virtual ICollection<IsdmConfigurationCostType> IsdmConfigurationCostTypes { get; set; } = new List<IsdmConfigurationCostType>();

    }
}
