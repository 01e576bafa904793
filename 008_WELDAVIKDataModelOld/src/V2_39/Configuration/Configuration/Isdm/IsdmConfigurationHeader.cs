/*
 * Root of this Isdm configuration tree. It extends the Indm header with one collection for each
 * child type. Each child points back here with an IsdmConfigurationHeaderId key, and its
 * Relationship attribute names the matching collection on this class. Some children own their own
 * nested rows: materials hold allocations, statuses hold values and systems hold contacts.
 * Activity templates also refer to category and employee-resource rows that this header lists.
 */
using System.Collections.Generic;
using WELDAVIK.DataModel.Domain.Attributes;

namespace WELDAVIK.DataModel.Old.V2_39.Configuration.Configuration.Isdm;

/// <summary>
/// This class carries the Header attribute and has no RemovalCheck, unlike the child types that
/// point back to it.
/// </summary>
[Schema("Configuration")]
[MappingIgnore]
[AllowPartial]
[CreateUpdate]
[Header]
public class IsdmConfigurationHeader : Indm.IndmConfigurationHeader
{
    /// <summary>
    /// Each collection starts as an empty List, so a newly built header can be added to or
    /// enumerated without null checks. A setter can still replace a list, and it can also set it to
    /// null.
    /// </summary>
    public virtual ICollection<IsdmConfigurationContact> IsdmConfigurationContacts { get; set; } =
        new List<IsdmConfigurationContact>();
    /// <summary>
    /// Materials nest one level deeper: their allocations link to the material through
    /// IsdmConfigurationMaterialId, not to this header.
    /// </summary>
    public virtual ICollection<IsdmConfigurationMaterial> IsdmConfigurationMaterials { get; set; } =
        new List<IsdmConfigurationMaterial>();
    public virtual ICollection<IsdmConfigurationQuantityUnit> IsdmConfigurationQuantityUnits { get; set; } =
        new List<IsdmConfigurationQuantityUnit>();
    /// <summary>
    /// Statuses own IsdmConfigurationStatusValue rows, which link to their status rather than to
    /// this header.
    /// </summary>
    public virtual ICollection<IsdmConfigurationStatus> IsdmConfigurationStatuses { get; set; } =
        new List<IsdmConfigurationStatus>();
    public virtual ICollection<IsdmConfigurationCurrency> IsdmConfigurationCurrencies { get; set; } =
        new List<IsdmConfigurationCurrency>();
    public virtual ICollection<IsdmConfigurationOperationType> IsdmConfigurationOperationTypes { get; set; } =
        new List<IsdmConfigurationOperationType>();
    public virtual ICollection<IsdmConfigurationFileCategory> IsdmConfigurationFileCategories { get; set; } =
        new List<IsdmConfigurationFileCategory>();
    /// <summary>
    /// Systems carry their own IsdmConfigurationSystemContacts list below this level.
    /// </summary>
    public virtual ICollection<IsdmConfigurationSystem> IsdmConfigurationSystems { get; set; } =
        new List<IsdmConfigurationSystem>();
    public virtual ICollection<IsdmConfigurationEmployeeResource> IsdmConfigurationEmployeeResources { get; set; } =
        new List<IsdmConfigurationEmployeeResource>();
    public virtual ICollection<IsdmConfigurationTimePauseReason> IsdmConfigurationTimePauseReasons { get; set; } =
        new List<IsdmConfigurationTimePauseReason>();
    public virtual ICollection<IsdmConfigurationServiceCode> IsdmConfigurationServiceCodes { get; set; } =
        new List<IsdmConfigurationServiceCode>();
    public virtual ICollection<IsdmConfigurationVacationType> IsdmConfigurationVacationTypes { get; set; } =
        new List<IsdmConfigurationVacationType>();
    public virtual ICollection<IsdmConfigurationActivityCategory> IsdmConfigurationActivityCategories { get; set; } =
        new List<IsdmConfigurationActivityCategory>();
    /// <summary>
    /// Templates refer by key and by object to rows held in IsdmConfigurationActivityCategories and
    /// IsdmConfigurationEmployeeResources.
    /// </summary>
    public virtual ICollection<IsdmConfigurationActivityTemplate> IsdmConfigurationActivityTemplates { get; set; } =
        new List<IsdmConfigurationActivityTemplate>();
    public virtual ICollection<IsdmConfigurationCostType> IsdmConfigurationCostTypes { get; set; } =
        new List<IsdmConfigurationCostType>();
    public virtual ICollection<IsdmConfigurationBillingType> IsdmConfigurationBillingTypes { get; set; } =
        new List<IsdmConfigurationBillingType>();
    public virtual ICollection<IsdmConfigurationServiceCodeType> IsdmConfigurationServiceCodeTypes { get; set; } =
        new List<IsdmConfigurationServiceCodeType>();
}
