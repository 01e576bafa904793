/*
 * Abstract file-category resource with one default-category flag. The constructor sets it to
 * false, which is also bool's default.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_35.Generic;

namespace WELDAVIK.DataModel.Old.V2_35.Configuration.Configuration.Indm;

[Schema("Configuration")]
[CreateUpdate]
public abstract class IndmConfigurationFileCategory : GedmResource
{
    protected IndmConfigurationFileCategory()
    {
        IndmDefaultAppFileCategory = false;
    }

    public bool IndmDefaultAppFileCategory { get; set; }
}
