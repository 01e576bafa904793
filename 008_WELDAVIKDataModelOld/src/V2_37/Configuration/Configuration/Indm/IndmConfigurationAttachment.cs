using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_37.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_37.Generic;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Indm
{
	/// <summary>
	/// Příloha záznamu o systému
	/// </summary>
	[SchemaAttribute( "Configuration" )]
	[CreateUpdate]
	public class IndmConfigurationAttachment : GedmResource
	{
		/// <summary>
		/// Identifikátor kategorie přílohy
		/// </summary>
		[CompareIgnore, ExportIgnore]
		[Reference( typeof( Isdm.IsdmConfigurationFileCategory ) )]
		public string IndmCategoryId { get; set; }

		/// <summary>
		/// Přílohu přidal uživatel
		/// </summary>
		public string IndmCreatorId { get; set; }

		/// <summary>
		/// Kategorie přílohy
		/// </summary>
		public GedmLocalReference IndmCategory { get; set; }

		/// <summary>
		/// URI přílohy
		/// </summary>
		public string IndmFileURI { get; set; }

		/// <summary>
		/// Poznámka.
		/// </summary>
		public string IndmNote { get; set; }

		/// <summary>
		/// Záznam o systému a komunikačních prostředcích
		/// </summary>
		[NavigationIgnore]
		[CompareIgnore, ExportIgnore]
		[JsonIgnore]
		public IndmConfigurationSystem IndmConfigurationSystem { get; set; }

		/// <summary>
		/// Identifikátor komunikačního kanálu
		/// </summary>
		[Relationship( "IndmConfigurationSystem", "IndmDocuments" )]
		[CompareIgnore, ExportIgnore]
		public string IndmConfigurationSystemId { get; set; }

		/// <summary>
		/// Typ přílohy záznamu
		/// </summary>
		[JsonConverter( typeof( Newtonsoft.Json.Converters.StringEnumConverter ) )]
		public IndmAttachmentType IndmType { get; set; }

		/// <summary>
		/// Použití přílohy
		/// </summary>
		[JsonConverter( typeof( Newtonsoft.Json.Converters.StringEnumConverter ) )]
		public IndmAttachmentUsageType IndmUsageType { get; set; }

		/// <summary>
		/// Sets defaults so a newly created attachment never serializes null strings for creator,
		/// URI or note. IndmCategoryId and IndmConfigurationSystemId keep null until they are set.
		/// </summary>
		public IndmConfigurationAttachment()
		{
			this.IndmCreatorId = string.Empty;
			this.IndmFileURI = string.Empty;
			this.IndmNote = string.Empty;
			// Enum defaults are spelled out here. Without them, each enum property would hold its
			// zero member, and StringEnumConverter would write that member's name instead.
			this.IndmType = IndmAttachmentType.Template;
			this.IndmUsageType = IndmAttachmentUsageType.External;
		}
	}
}
