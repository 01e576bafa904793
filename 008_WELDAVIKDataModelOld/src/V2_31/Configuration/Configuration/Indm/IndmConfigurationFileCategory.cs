/*
 * Abstract file-category resource adding one flag for the default app file category.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_31.Generic;

namespace WELDAVIK.DataModel.Old.V2_31.Configuration.Configuration.Indm;

[Schema("Configuration")]
[CreateUpdate]
public abstract class IndmConfigurationFileCategory : GedmResource
{
	/// <summary>
	/// Explicit false equals the bool default.
	/// </summary>
	protected IndmConfigurationFileCategory()
	{
		IndmDefaultAppFileCategory = false;
	}

	public bool IndmDefaultAppFileCategory { get; set; }
}
