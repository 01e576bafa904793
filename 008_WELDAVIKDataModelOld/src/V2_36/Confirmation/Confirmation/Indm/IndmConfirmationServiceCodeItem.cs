/*
 * Stores one service code entry of a resource allocation. It keeps a sort position, a service code
 * reference and its raw id. It joins the allocation's IndmServiceCodeList through
 * IndmConfirmationResourceAllocationId. Its navigation rules declare no children and name both
 * Isdm allocation types as possible parents through that id.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using WELDAVIK.DataModel.Old.V2_36.Generic;
using WELDAVIK.DataModel.Old.V2_36.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_36.Confirmation.Confirmation.Isdm.Service;
namespace WELDAVIK.DataModel.Old.V2_36.Confirmation.Confirmation.Indm
{
	[Schema("Confirmation")]
	[CreateUpdate]
	public class IndmConfirmationServiceCodeItem: GedmResource, IExportReference, INavigationRules
	{
		/// <summary>
		/// Entries start at sort position 0, so unsorted entries share the same position until set.
		/// </summary>
		public IndmConfirmationServiceCodeItem() : base()
		{
			IndmSortSequence = 0;
		}
		public int IndmSortSequence { get; set; }
		public GedmLocalReference IndmServiceCode { get; set; }
		[CompareIgnore]
		[ExportIgnore]
		public string IndmServiceCodeId { get; set; }
		/// <summary>
		/// The one link to the owning allocation, tied by the Relationship attribute to
		/// IndmServiceCodeList. The object below is skipped by navigation, export, comparison and
		/// JSON.
		/// </summary>
		[Relationship("IndmConfirmationResourceAllocation", "IndmServiceCodeList")]
		[CompareIgnore]
		[ExportIgnore]
		public string IndmConfirmationResourceAllocationId { get; set; }
		[NavigationIgnore]
		[CompareIgnore]
		[ExportIgnore]
		[JsonIgnore]
		public IndmConfirmationResourceAllocation IndmConfirmationResourceAllocation { get; set; }
		#region INavigationRules
		/// <summary>
		/// Returns null instead of an empty collection, so callers of this method here get no child
		/// rules.
		/// </summary>
		public ICollection<NavigationRule> GetChildItems ()
		{
			return null;
		}
		/// <summary>
		/// The parent is either the project or the service allocation type, in both cases joined on
		/// IndmConfirmationResourceAllocationId.
		/// </summary>
		public ICollection<NavigationRule> GetParent ()
		{
			return new NavigationRule []
			{
				new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), "IndmConfirmationResourceAllocationId", typeof(IndmConfirmationServiceCodeItem), true)
				, new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), "IndmConfirmationResourceAllocationId", typeof(IndmConfirmationServiceCodeItem), true)
			};
		}
		#endregion
	}
}
