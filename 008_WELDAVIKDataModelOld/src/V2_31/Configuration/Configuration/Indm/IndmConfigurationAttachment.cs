/*
 * Concrete attachment record in the Configuration schema that belongs to a configuration system
 * through IndmConfigurationSystemId. Its Relationship attribute names
 * IndmConfigurationSystem.IndmDocuments as the owning collection on the other side. The
 * constructor gives the creator, file URI and note empty strings and picks default enum values, so
 * a fresh attachment has no nulls in those fields. The foreign-key ids and the navigation property
 * are skipped by comparison and export.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_31.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_31.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Old.V2_31.Configuration.Configuration.Indm;

[Schema("Configuration")]
[CreateUpdate]
public class IndmConfigurationAttachment : GedmResource
{
	/// <summary>
	/// The category and system ids are not set here and stay null until assigned.
	/// </summary>
	public IndmConfigurationAttachment()
	{
		IndmCreatorId = string.Empty;
		IndmFileURI = string.Empty;
		IndmNote = string.Empty;
		IndmType = IndmAttachmentType.Template;
		IndmUsageType = IndmAttachmentUsageType.External;
	}

	public GedmLocalReference IndmCategory { get; set; }

	public string IndmCreatorId { get; set; }

	public string IndmFileURI { get; set; }

	public string IndmNote { get; set; }

	/// <summary>
	/// StringEnumConverter writes the enum as its member name rather than its number, so JSON stays
	/// readable if enum numbering shifts.
	/// </summary>
	[JsonConverter(typeof(StringEnumConverter))]
	public IndmAttachmentType IndmType { get; set; }

	[JsonConverter(typeof(StringEnumConverter))]
	public IndmAttachmentUsageType IndmUsageType { get; set; }

	[Relationship(relatesTo: nameof(IndmConfigurationSystem), property: nameof(IndmConfigurationSystem.IndmDocuments))]
	[CompareIgnore, ExportIgnore]
	public string IndmConfigurationSystemId { get; set; }

	/// <summary>
	/// JsonIgnore keeps the parent out of JSON, so serializing an attachment does not recurse into
	/// the system and back through its IndmDocuments list.
	/// </summary>
	[NavigationIgnore, CompareIgnore, ExportIgnore]
	[JsonIgnore]
	public IndmConfigurationSystem IndmConfigurationSystem { get; set; }

	[CompareIgnore, ExportIgnore]
	public string IndmCategoryId { get; set; }
}
