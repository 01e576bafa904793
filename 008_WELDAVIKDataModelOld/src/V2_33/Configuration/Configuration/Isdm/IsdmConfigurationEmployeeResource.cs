/*
 * Extends the employee resource with the key and back-reference that attach it to one
 * IsdmConfigurationHeader, which lists it in IsdmConfigurationEmployeeResources.
 */
namespace WELDAVIK.DataModel.Old.V2_33.Configuration.Configuration.Isdm
{
	using WELDAVIK.DataModel.Domain.Attributes;
	using WELDAVIK.DataModel.Old.V2_33.Configuration.Configuration.Indm;
	using Newtonsoft.Json;

	[Schema("Configuration")]
	[MappingIgnore]
	[AllowPartial]
	[CreateUpdate]
	[RemovalCheck]
	public class IsdmConfigurationEmployeeResource : IndmConfigurationEmployeeResource
	{
		[Relationship(nameof(IsdmConfigurationHeader), nameof(IsdmConfigurationHeader.IsdmConfigurationEmployeeResources))]
		[CompareIgnore] [ExportIgnore(true)] public string IsdmConfigurationHeaderId { get; set; }

		/// <summary>
		/// Only the key above is serialized; JsonIgnore keeps the header object itself out of the
		/// JSON.
		/// </summary>
		[JsonIgnore]
		[NavigationIgnore(true)]
		[CompareIgnore]
		[ExportIgnore(true)]
		public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }
	}
}
