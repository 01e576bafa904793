/*
 * Records a signature on an attachment: the signing time, a signer reference and full name, and
 * the key back to the owning IndmAttachment. It implements IData itself, with an Id serialized as
 * "id" plus version, timestamp and deleted fields. Its navigation rules name the attachment as the
 * only parent and return no children.
 */
namespace WELDAVIK.DataModel.Old.V2_33.Confirmation.Confirmation.Indm
{
	using System;
	using System.Collections.Generic;
	using WELDAVIK.DataModel.Domain;
	using WELDAVIK.DataModel.Domain.Attributes;
	using WELDAVIK.DataModel.Domain.Interfaces;
	using WELDAVIK.DataModel.Old.V2_33.Generic;
	using Newtonsoft.Json;

	[Schema("Confirmation")]
	public class IndmSignature : IData, IExportReference, INavigationRules
	{
		public IndmSignature()
		{
			// An unsigned record keeps default(DateTimeOffset), so that value cannot be told apart
			// from a real signing time equal to it.
			IndmSignatureDate = default(DateTimeOffset);
			IndmSignerFullName = string.Empty;
		}

		public DateTimeOffset IndmSignatureDate { get; set; }

		public GedmLocalReference IndmSigner { get; set; }

		public string IndmSignerFullName { get; set; }

		[CompareIgnore] [ExportIgnore(true)] public string IndmSignerId { get; set; }

		[Relationship(nameof(IndmAttachment), nameof(IndmAttachment.IndmSignatures))]
		[CompareIgnore] [ExportIgnore(true)] public string IndmAttachmentId { get; set; }

		[NavigationIgnore(true)]
		[CompareIgnore]
		[ExportIgnore(true)]
		[JsonIgnore]
		public IndmAttachment IndmAttachment { get; set; }

		#region IData

		[JsonProperty("id")]
		[NavigationIgnore(true)]
		public string Id { get; set; }

		[CompareIgnore] [ExportIgnore(true)] [NavigationIgnore(true)] public byte[] Version { get; set; }

		[CompareIgnore] [ExportIgnore(true)] [NavigationIgnore(true)] public DateTimeOffset? CreatedAt { get; set; }

		[CompareIgnore] [ExportIgnore(true)] [NavigationIgnore(true)] public DateTimeOffset? UpdatedAt { get; set; }

		/// <summary>
		/// Unlike the other IData bookkeeping fields, Deleted has no CompareIgnore or
		/// NavigationIgnore.
		/// </summary>
		[ExportIgnore(true)] public bool Deleted { get; set; }

		#endregion

		public ICollection<NavigationRule> GetChildItems()
		{
			return null;
		}

		public ICollection<NavigationRule> GetParent()
		{
			// A single rule: the parent is the IndmAttachment whose key matches IndmAttachmentId.
			return new[] {new NavigationRule(typeof(IndmAttachment), nameof(IndmAttachmentId), typeof(IndmSignature), true)};
		}

		public bool IndmInValidRecord { get; set; }
		public string GedmClientIdExternal { get; set; }
		public string GedmClientTenantIdExternal { get; set; }
		public string GedmClientIdInternal { get; set; }
		public string GedmClientTenantIdInternal { get; set; }
	}
}
