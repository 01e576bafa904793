/*
 * Root of the Isdm configuration, holding fifteen child lists, one per configuration kind. Each
 * child class points back here through a header id whose Relationship attribute names its list
 * with nameof. Renaming a list therefore breaks the child at compile time instead of leaving a
 * stale string. Every list starts as an empty List, so a new header can be filled with Add and
 * iterated without null checks, although a setter can still replace a list.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_35.Configuration.Configuration.Indm;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_35.Configuration.Configuration.Isdm
{
    [Schema("Configuration")]
    [MappingIgnore]
    [AllowPartial]
    [CreateUpdate]
    [Header]
    public class IsdmConfigurationHeader : IndmConfigurationHeader
    {
        #region References

        // child entities
        public virtual ICollection<IsdmConfigurationContact> IsdmConfigurationContacts { get; set; } = new List<IsdmConfigurationContact>();

        /// <summary>
        /// Materials own a further level, IsdmConfigurationMaterialAllocations, so this list is the
        /// entry to a two-level subtree.
        /// </summary>
        public virtual ICollection<IsdmConfigurationMaterial> IsdmConfigurationMaterials { get; set; } = new List<IsdmConfigurationMaterial>();

        public virtual ICollection<IsdmConfigurationQuantityUnit> IsdmConfigurationQuantityUnits { get; set; } = new List<IsdmConfigurationQuantityUnit>();

        /// <summary>
        /// Each status also owns its IsdmConfigurationStatusValues list.
        /// </summary>
        public virtual ICollection<IsdmConfigurationStatus> IsdmConfigurationStatuses { get; set; } = new List<IsdmConfigurationStatus>();

        public virtual ICollection<IsdmConfigurationCurrency> IsdmConfigurationCurrencies { get; set; } = new List<IsdmConfigurationCurrency>();

        public virtual ICollection<IsdmConfigurationOperationType> IsdmConfigurationOperationTypes { get; set; } = new List<IsdmConfigurationOperationType>();

        public virtual ICollection<IsdmConfigurationFileCategory> IsdmConfigurationFileCategories { get; set; } = new List<IsdmConfigurationFileCategory>();

        /// <summary>
        /// Each system also owns an IsdmConfigurationSystemContacts list.
        /// </summary>
        public virtual ICollection<IsdmConfigurationSystem> IsdmConfigurationSystems { get; set; } = new List<IsdmConfigurationSystem>();

        public virtual ICollection<IsdmConfigurationEmployeeResource> IsdmConfigurationEmployeeResources { get; set; } = new List<IsdmConfigurationEmployeeResource>();

        public virtual ICollection<IsdmConfigurationTimePauseReason> IsdmConfigurationTimePauseReasons { get; set; } = new List<IsdmConfigurationTimePauseReason>();

        public virtual ICollection<IsdmConfigurationServiceCode> IsdmConfigurationServiceCodes { get; set; } = new List<IsdmConfigurationServiceCode>();

        public virtual ICollection<IsdmConfigurationVacationType> IsdmConfigurationVacationTypes { get; set; } = new List<IsdmConfigurationVacationType>();

        public virtual ICollection<IsdmConfigurationActivityCategory> IsdmConfigurationActivityCategories { get; set; } = new List<IsdmConfigurationActivityCategory>();

        /// <summary>
        /// Templates point at entries of IsdmConfigurationActivityCategories and
        /// IsdmConfigurationEmployeeResources through IsdmCategory and IsdmProcessor. These three
        /// lists are therefore related to each other, not only to the header.
        /// </summary>
        public virtual ICollection<IsdmConfigurationActivityTemplate> IsdmConfigurationActivityTemplates { get; set; } = new List<IsdmConfigurationActivityTemplate>();

        public virtual ICollection<IsdmConfigurationCostType> IsdmConfigurationCostTypes { get; set; } = new List<IsdmConfigurationCostType>();

        #endregion References
    }
}
