/*
 * A single service code entry in a resource allocation's IndmServiceCodeList. It is ordered by
 * IndmSortSequence, linked back to its IndmConfirmationResourceAllocation by id, and supplies its
 * own navigation rules.
 */
using WELDAVIK.DataModel.Confirmation.Confirmation.Isdm;
using WELDAVIK.DataModel.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Generic;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Confirmation.Confirmation.Indm
{
	[Schema("Confirmation")]
	[CreateUpdate]
	public class IndmConfirmationServiceCodeItem : GedmResource, IExportReference, INavigationRules
	{
		public int IndmSortSequence { get; set; }
		
		public GedmLocalReference IndmServiceCode { get; set; }

		public IndmConfirmationServiceCodeItem()
		{
			IndmSortSequence = 0;
		}

		[CompareIgnore]
		[ExportIgnore(true)]
		[Reference(typeof(IsdmConfigurationServiceCode))]
		public string IndmServiceCodeId { get; set; }
		
		[Relationship(nameof(IndmConfirmationResourceAllocation), nameof(IndmConfirmationResourceAllocation.IndmServiceCodeList))]
		[CompareIgnore]
		[ExportIgnore(true)]
		public string IndmConfirmationResourceAllocationId { get; set; }
		
		[NavigationIgnore(true)]
		[CompareIgnore]
		[ExportIgnore(true)]
		[JsonIgnore]
		public IndmConfirmationResourceAllocation IndmConfirmationResourceAllocation { get; set; }

		/// <summary>
		/// Returns null rather than an empty collection, so callers must check for null before
		/// enumerating child rules.
		/// </summary>
		public ICollection<NavigationRule> GetChildItems()
		{
			return null;
		}

		/// <summary>
		/// Lists two possible parents, the project and the service resource allocation types, both
		/// joined through IndmConfirmationResourceAllocationId. Any other allocation subtype gets
		/// no parent rule from this method.
		/// </summary>
		public ICollection<NavigationRule> GetParent()
		{
			return new[]
			{
				new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), nameof(IndmConfirmationResourceAllocationId), typeof(IndmConfirmationServiceCodeItem), true),
				new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), nameof(IndmConfirmationResourceAllocationId), typeof(IndmConfirmationServiceCodeItem), true),
			};
		}
	}
}
