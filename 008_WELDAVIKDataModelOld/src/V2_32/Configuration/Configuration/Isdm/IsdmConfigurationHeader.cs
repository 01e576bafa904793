/*
 * Roots a configuration set by holding one collection per child entity type on top of the
 * inherited header. The child types point back here through an IsdmConfigurationHeaderId key whose
 * Relationship attribute names one of these collections with nameof. Renaming a collection
 * therefore breaks those references at compile time instead of silently. The header carries Header
 * where its children carry RemovalCheck. Material allocations hang off each material, not off this
 * header.
 */
using System.Collections.Generic;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_32.Configuration.Configuration.Indm;

namespace WELDAVIK.DataModel.Old.V2_32.Configuration.Configuration.Isdm {
    [Schema("Configuration")]
    [MappingIgnore]
    [AllowPartial]
    [CreateUpdate]
    [Header]
    public class IsdmConfigurationHeader : IndmConfigurationHeader {
        /// <summary>
        /// Each collection starts as an empty List, so a fresh header accepts Add calls without a
        /// null check. A setter can still replace it, so code reading a deserialized header should
        /// not assume non-null.
        /// </summary>
        public virtual ICollection<IsdmConfigurationContact> IsdmConfigurationContacts { get; set; } = new List<IsdmConfigurationContact>();
        public virtual ICollection<IsdmConfigurationMaterial> IsdmConfigurationMaterials { get; set; } = new List<IsdmConfigurationMaterial>();
        public virtual ICollection<IsdmConfigurationQuantityUnit> IsdmConfigurationQuantityUnits { get; set; } = new List<IsdmConfigurationQuantityUnit>();
        public virtual ICollection<IsdmConfigurationStatus> IsdmConfigurationStatuses { get; set; } = new List<IsdmConfigurationStatus>();
        public virtual ICollection<IsdmConfigurationCurrency> IsdmConfigurationCurrencies { get; set; } = new List<IsdmConfigurationCurrency>();
        public virtual ICollection<IsdmConfigurationOperationType> IsdmConfigurationOperationTypes { get; set; } = new List<IsdmConfigurationOperationType>();
        public virtual ICollection<IsdmConfigurationFileCategory> IsdmConfigurationFileCategories { get; set; } = new List<IsdmConfigurationFileCategory>();
        public virtual ICollection<IsdmConfigurationSystem> IsdmConfigurationSystems { get; set; } = new List<IsdmConfigurationSystem>();
        public virtual ICollection<IsdmConfigurationEmployeeResource> IsdmConfigurationEmployeeResources { get; set; } = new List<IsdmConfigurationEmployeeResource>();
        public virtual ICollection<IsdmConfigurationTimePauseReason> IsdmConfigurationTimePauseReasons { get; set; } = new List<IsdmConfigurationTimePauseReason>();
        public virtual ICollection<IsdmConfigurationServiceCode> IsdmConfigurationServiceCodes { get; set; } = new List<IsdmConfigurationServiceCode>();
        public virtual ICollection<IsdmConfigurationVacationType> IsdmConfigurationVacationTypes { get; set; } = new List<IsdmConfigurationVacationType>();
        /// <summary>
        /// Activity templates refer to categories in this collection and to employee resources in
        /// IsdmConfigurationEmployeeResources through their IsdmCategory and IsdmProcessor links.
        /// </summary>
        public virtual ICollection<IsdmConfigurationActivityCategory> IsdmConfigurationActivityCategories { get; set; } = new List<IsdmConfigurationActivityCategory>();
        public virtual ICollection<IsdmConfigurationActivityTemplate> IsdmConfigurationActivityTemplates { get; set; } = new List<IsdmConfigurationActivityTemplate>();
        public virtual ICollection<IsdmConfigurationCostType> IsdmConfigurationCostTypes { get; set; } = new List<IsdmConfigurationCostType>();
    }
}
