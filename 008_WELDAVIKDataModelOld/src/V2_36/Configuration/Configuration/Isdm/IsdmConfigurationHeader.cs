/*
 * Root of the Isdm configuration graph: it extends the Indm header with one collection per Isdm
 * configuration type. Each child type points back through an IsdmConfigurationHeaderId whose
 * Relationship attribute names its collection here via nameof. Unlike the child classes, it
 * carries Header instead of RemovalCheck. IsdmConfigurationMaterial, IsdmConfigurationStatus and
 * IsdmConfigurationSystem own nested collections of their own, so some data sits one level further
 * down.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_36.Configuration.Configuration.Isdm
{
    [Schema("Configuration")]
    [MappingIgnore]
    [AllowPartial]
    [CreateUpdate]
    [Header]
    public class IsdmConfigurationHeader : Indm.IndmConfigurationHeader
    {
        /// <summary>
        /// Every collection starts as an empty List, so a freshly built header can be iterated and
        /// added to without null checks unless a caller assigns null. Renaming any of these
        /// properties must be matched in the child's nameof reference, which the compiler enforces.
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
        /// Activity templates refer to entries of both this collection and
        /// IsdmConfigurationEmployeeResources through IsdmCategory and IsdmProcessor.
        /// </summary>
        public virtual ICollection<IsdmConfigurationActivityCategory> IsdmConfigurationActivityCategories { get; set; } = new List<IsdmConfigurationActivityCategory>();
        public virtual ICollection<IsdmConfigurationActivityTemplate> IsdmConfigurationActivityTemplates { get; set; } = new List<IsdmConfigurationActivityTemplate>();
        public virtual ICollection<IsdmConfigurationCostType> IsdmConfigurationCostTypes { get; set; } = new List<IsdmConfigurationCostType>();
    }
}
