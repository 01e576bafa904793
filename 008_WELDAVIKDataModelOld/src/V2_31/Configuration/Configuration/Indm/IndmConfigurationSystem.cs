/*
 * Abstract system resource holding location, geocode, serial number and note, and owning a
 * collection of attachments.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_31.Generic;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_31.Configuration.Configuration.Indm;

[Schema("Configuration")]
[CreateUpdate, IsFiltered]
public abstract class IndmConfigurationSystem : GedmResource
{
	/// <summary>
	/// Virtual and set to an empty list up front, so attachments can be added without a null check;
	/// each attachment points back through IndmConfigurationSystemId.
	/// </summary>
	public virtual ICollection<IndmConfigurationAttachment> IndmDocuments { get; set; } = new List<IndmConfigurationAttachment>();

	protected IndmConfigurationSystem()
	{
		IndmSerialNumber = string.Empty;
	}

	public string IndmGeoCode { get; set; }

	public GedmLocalReference IndmLocation { get; set; }

	public string IndmSerialNumber { get; set; }

	public string IndmNote { get; set; }
	
	[ExportIgnore, CompareIgnore]
	public string IndmLocationId { get; set; }
}
