/*
 * Abstract material resource with a quantity-unit local reference, its separately stored id, and a
 * serial-number-required flag that starts false.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_31.Generic;

namespace WELDAVIK.DataModel.Old.V2_31.Configuration.Configuration.Indm;

[Schema("Configuration")]
[CreateUpdate, IsFiltered]
public abstract class IndmConfigurationMaterial : GedmResource
{
	protected IndmConfigurationMaterial()
	{
		IndmIsSerialNoRequired = false;
	}

	public GedmLocalReference IndmQuantityUnit { get; set; }
	
	public bool IndmIsSerialNoRequired { get; set; }
	
	[ExportIgnore, CompareIgnore]
	public string IndmQuantityUnitId { get; set; }
}
