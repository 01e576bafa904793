/*
 * Represents one entry in a resource allocation's IndmServiceCodeList, with a sort sequence, a
 * service-code reference and the key back to its allocation. Its navigation rules name no children
 * and two possible parents.
 */
namespace WELDAVIK.DataModel.Old.V2_33.Confirmation.Confirmation.Indm
{
	using System.Collections.Generic;
	using WELDAVIK.DataModel.Domain;
	using WELDAVIK.DataModel.Domain.Attributes;
	using WELDAVIK.DataModel.Domain.Interfaces;
	using WELDAVIK.DataModel.Old.V2_33.Generic;
	using Newtonsoft.Json;

	[Schema("Confirmation")]
	[CreateUpdate]
	public class IndmConfirmationServiceCodeItem : GedmResource, IExportReference, INavigationRules
	{
		public IndmConfirmationServiceCodeItem()
		{
			IndmSortSequence = 0;
		}

		public int IndmSortSequence { get; set; }

		public GedmLocalReference IndmServiceCode { get; set; }

		[CompareIgnore] [ExportIgnore(true)] public string IndmServiceCodeId { get; set; }

		[Relationship(nameof(IndmConfirmationResourceAllocation), nameof(IndmConfirmationResourceAllocation.IndmServiceCodeList))]
		[CompareIgnore] [ExportIgnore(true)] public string IndmConfirmationResourceAllocationId { get; set; }

		[NavigationIgnore(true)]
		[CompareIgnore]
		[ExportIgnore(true)]
		[JsonIgnore]
		public IndmConfirmationResourceAllocation IndmConfirmationResourceAllocation { get; set; }

		/// <summary>
		/// Returns null rather than an empty collection, so callers must check for null.
		/// </summary>
		public ICollection<NavigationRule> GetChildItems()
		{
			return null;
		}

		/// <summary>
		/// Gives one rule for each concrete parent, the project allocation and the service
		/// allocation, both matched through IndmConfirmationResourceAllocationId. The result is a
		/// fixed-size array, so adding to it throws NotSupportedException.
		/// </summary>
		public ICollection<NavigationRule> GetParent()
		{
			return new[]
			{
				new NavigationRule(typeof(Isdm.Project.IsdmConfirmationProjectResourceAllocation), nameof(IndmConfirmationResourceAllocationId), typeof(IndmConfirmationServiceCodeItem), true),
				new NavigationRule(typeof(Isdm.Service.IsdmConfirmationServiceResourceAllocation), nameof(IndmConfirmationResourceAllocationId), typeof(IndmConfirmationServiceCodeItem), true)
			};
		}
	}
}
