/*
 * Concrete configuration header that owns one collection per configuration kind, seventeen in all.
 * Each collection is initialised to an empty List, so a new header has no null collections. Each
 * child type here points back through an IsdmConfigurationHeaderId whose Relationship attribute
 * names this type and the matching collection property as strings. Renaming a collection therefore
 * means editing those strings too. The header also carries the Header, AllowPartial and
 * MappingIgnore markings.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Configuration.Configuration.Indm;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Configuration.Configuration.Isdm
{
    [Schema("Configuration")]
    [Header]
    [CreateUpdate]
    [AllowPartial]
    [MappingIgnore]
    public class IsdmConfigurationHeader : IndmConfigurationHeader
    {
        /// <summary>
        /// Every collection on the header is virtual, while the nested collections on material,
        /// status and system are not. The contacts listed here are also the type that employee
        /// resources point to through their contact id.
        /// </summary>
        public virtual ICollection<IsdmConfigurationContact> IsdmConfigurationContacts { get; set; } = new List<IsdmConfigurationContact>();

        /// <summary>
        /// Materials nest one level further, since each material owns its own list of material
        /// allocations.
        /// </summary>
        public virtual ICollection<IsdmConfigurationMaterial> IsdmConfigurationMaterials { get; set; } = new List<IsdmConfigurationMaterial>();

        public virtual ICollection<IsdmConfigurationQuantityUnit> IsdmConfigurationQuantityUnits { get; set; } = new List<IsdmConfigurationQuantityUnit>();

        /// <summary>
        /// Each status carries its own list of status values beneath this collection.
        /// </summary>
        public virtual ICollection<IsdmConfigurationStatus> IsdmConfigurationStatuses { get; set; } = new List<IsdmConfigurationStatus>();

        public virtual ICollection<IsdmConfigurationCurrency> IsdmConfigurationCurrencies { get; set; } = new List<IsdmConfigurationCurrency>();

        public virtual ICollection<IsdmConfigurationOperationType> IsdmConfigurationOperationTypes { get; set; } = new List<IsdmConfigurationOperationType>();

        public virtual ICollection<IsdmConfigurationFileCategory> IsdmConfigurationFileCategories { get; set; } = new List<IsdmConfigurationFileCategory>();

        /// <summary>
        /// Each system owns its system contacts in a nested list.
        /// </summary>
        public virtual ICollection<IsdmConfigurationSystem> IsdmConfigurationSystems { get; set; } = new List<IsdmConfigurationSystem>();

        public virtual ICollection<IsdmConfigurationEmployeeResource> IsdmConfigurationEmployeeResources { get; set; } = new List<IsdmConfigurationEmployeeResource>();

        public virtual ICollection<IsdmConfigurationTimePauseReason> IsdmConfigurationTimePauseReasons { get; set; } = new List<IsdmConfigurationTimePauseReason>();

        public virtual ICollection<IsdmConfigurationServiceCode> IsdmConfigurationServiceCodes { get; set; } = new List<IsdmConfigurationServiceCode>();

        public virtual ICollection<IsdmConfigurationVacationType> IsdmConfigurationVacationTypes { get; set; } = new List<IsdmConfigurationVacationType>();

        public virtual ICollection<IsdmConfigurationActivityCategory> IsdmConfigurationActivityCategories { get; set; } = new List<IsdmConfigurationActivityCategory>();

        public virtual ICollection<IsdmConfigurationActivityTemplate> IsdmConfigurationActivityTemplates { get; set; } = new List<IsdmConfigurationActivityTemplate>();

        public virtual ICollection<IsdmConfigurationCostType> IsdmConfigurationCostTypes { get; set; } = new List<IsdmConfigurationCostType>();

        public virtual ICollection<IsdmConfigurationBillingType> IsdmConfigurationBillingTypes { get; set; } = new List<IsdmConfigurationBillingType>();

        public virtual ICollection<IsdmConfigurationServiceCodeType> IsdmConfigurationServiceCodeTypes { get; set; } = new List<IsdmConfigurationServiceCodeType>();
    }
}
