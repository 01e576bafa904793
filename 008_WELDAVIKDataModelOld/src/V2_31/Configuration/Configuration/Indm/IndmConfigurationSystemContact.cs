/*
 * Abstract link record between a system and a contact that implements IData directly instead of
 * deriving from GedmResource. It therefore declares its own id, version, timestamps and deleted
 * flag, each with a lower-case JSON name. It has no CreateUpdate attribute, unlike the other
 * configuration types here.
 */
using System;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_31.Generic;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_31.Configuration.Configuration.Indm;

[Schema("Configuration")]
public abstract class IndmConfigurationSystemContact : IData
{
	protected IndmConfigurationSystemContact()
	{
		GedmGlobalId = string.Empty;
	}

	public GedmLocalReference SystemContact { get; set; }
	/// <summary>
	/// Starts as an empty string and is kept out of JSON.
	/// </summary>
	[JsonIgnore]
	public string GedmGlobalId { get; set; }

	[ExportIgnore, CompareIgnore]
	public string SystemContactId { get; set; }

	[NavigationIgnore]
	[JsonProperty("id")]
	public string Id { get; set; }

	[ExportIgnore, CompareIgnore]
	[NavigationIgnore]
	[JsonProperty("version")]
	public byte[] Version { get; set; }

	[ExportIgnore, CompareIgnore]
	[NavigationIgnore]
	[JsonProperty("createdAt")]
	public DateTimeOffset? CreatedAt { get; set; }

	[ExportIgnore, CompareIgnore]
	[NavigationIgnore]
	[JsonProperty("updatedAt")]
	public DateTimeOffset? UpdatedAt { get; set; }

	/// <summary>
	/// Unlike the other metadata, Deleted still takes part in comparison and is only kept out of
	/// export.
	/// </summary>
	[ExportIgnore]
	[JsonProperty("deleted")]
	public bool Deleted { get; set; }
}
