/*
 * Abstract material resource that links to a quantity unit both as a reference object and as an id
 * string. Its serial-number-required flag starts as false.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_35.Generic;

namespace WELDAVIK.DataModel.Old.V2_35.Configuration.Configuration.Indm;

[Schema("Configuration")]
[CreateUpdate]
[IsFiltered]
public abstract class IndmConfigurationMaterial : GedmResource
{
    protected IndmConfigurationMaterial()
    {
        IndmIsSerialNoRequired = false;
    }

    public GedmLocalReference? IndmQuantityUnit { get; set; }

    public bool IndmIsSerialNoRequired { get; set; }

    [ExportIgnore]
    [CompareIgnore]
    public string? IndmQuantityUnitId { get; set; }
}
