/*
 * A signature that belongs to an IndmAttachment. It records the signing time, a reference to the
 * signer and the signer's full name. It implements IData itself rather than deriving from a Gedm
 * base, so it declares its own id, version, timestamps, deleted flag and client id fields.
 */
using WELDAVIK.DataModel.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Generic;
using System.Collections.Generic;
using Newtonsoft.Json;
using System;

namespace WELDAVIK.DataModel.Confirmation.Confirmation.Indm
{
	[Schema("Confirmation")]
	public class IndmSignature : IData, IExportReference, INavigationRules
	{
		public DateTimeOffset IndmSignatureDate { get; set; }
		
		public GedmLocalReference IndmSigner { get; set; }
		
		public string IndmSignerFullName { get; set; }

		public IndmSignature()
		{
			// default leaves the date at DateTimeOffset.MinValue until a real signing time is
			// assigned.
			IndmSignatureDate = default;
			IndmSignerFullName = string.Empty;
		}

		/// <summary>
		/// Two Reference attributes mean the signer id may point at either a configuration contact
		/// or an employee resource.
		/// </summary>
		[CompareIgnore]
		[ExportIgnore(true)]
		[Reference(typeof(IsdmConfigurationContact))]
		[Reference(typeof(IsdmConfigurationEmployeeResource))]
		public string IndmSignerId { get; set; }
		
		[Relationship(nameof(IndmAttachment), nameof(IndmAttachment.IndmSignatures))]
		[CompareIgnore]
		[ExportIgnore(true)]
		public string IndmAttachmentId { get; set; }
		
		[NavigationIgnore(true)]
		[CompareIgnore]
		[ExportIgnore(true)]
		[JsonIgnore]
		public IndmAttachment IndmAttachment { get; set; }
		
		/// <summary>
		/// JsonProperty makes Json.NET use the lowercase name id for this property in JSON.
		/// </summary>
		[JsonProperty("id")]
		[NavigationIgnore(true)]
		[ExportIgnore(true)]
		public string Id { get; set; }
		
		[CompareIgnore]
		[ExportIgnore(true)]
		[NavigationIgnore(true)]
		public byte[] Version { get; set; }
		
		[CompareIgnore]
		[ExportIgnore(true)]
		[NavigationIgnore(true)]
		public DateTimeOffset? CreatedAt { get; set; }
		
		[CompareIgnore]
		[ExportIgnore(true)]
		public DateTimeOffset? UpdatedAt { get; set; }
		
		[ExportIgnore(true)]
		public bool Deleted { get; set; }

		/// <summary>
		/// Returns null, so callers must check for null before enumerating.
		/// </summary>
		public ICollection<NavigationRule> GetChildItems()
		{
			return null;
		}

		/// <summary>
		/// The only parent is the attachment, found through IndmAttachmentId.
		/// </summary>
		public ICollection<NavigationRule> GetParent()
		{
			return new[]
			{
				new NavigationRule(typeof(IndmAttachment), nameof(IndmAttachmentId), typeof(IndmSignature), true),
			};
		}

		public bool IndmInValidRecord { get; set; }
		public string GedmClientIdExternal { get; set; }
		public string GedmClientTenantIdExternal { get; set; }
		public string GedmClientIdInternal { get; set; }
		public string GedmClientTenantIdInternal { get; set; }
	}
}
