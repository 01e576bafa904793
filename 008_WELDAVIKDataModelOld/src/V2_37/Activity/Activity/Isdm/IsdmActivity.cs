using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_37.Activity.Activity.Indm;
using WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_37.Activity.Activity.Isdm
{
	/// <summary>
	/// Záznam o časovém úkonu nebo cestování
	/// </summary>
	[SchemaAttribute( "Activity" )]
	[CreateUpdate]
	[Employee( "IsdmEmployee" )]
	public class IsdmActivity : IndmActivity, IExportReference, INavigationRules
	{
		/// <summary>
		/// Informace o typu úkonu
		/// </summary>
		[CompareIgnore, ExportIgnore]
		public string IsdmCategoryId { get; set; }

		/// <summary>
		/// Informace o kontaktu
		/// </summary>
		[CompareIgnore, ExportIgnore]
		public string IsdmCustomerId { get; set; }

		/// <summary>
		/// Informace o zdroji
		/// </summary>
		[CompareIgnore, ExportIgnore]
		public string IsdmProcessorId { get; set; }

		/// <summary>
		/// Informace o útvaru zadavatele
		/// </summary>
		[CompareIgnore, ExportIgnore]
		public string IsdmEmployeeId { get; set; }

		/// <summary>
		/// Informace o typu úkonu
		/// </summary>
		[DoNotRemove, DoNotInsert]
		public IsdmConfigurationActivityCategory IsdmCategory { get; set; }

		/// <summary>
		/// Informace o kontaktu
		/// </summary>
		[DoNotRemove, DoNotInsert]
		public IsdmConfigurationContact IsdmCustomer { get; set; }

		/// <summary>
		/// Informace o zdroji
		/// </summary>
		[DoNotRemove, DoNotInsert]
		public IsdmConfigurationEmployeeResource IsdmProcessor { get; set; }

		/// <summary>
		/// Informace o útvaru zadavatele
		/// </summary>
		[DoNotRemove, DoNotInsert]
		public IsdmConfigurationEmployeeResource IsdmEmployee { get; set; }

		/// <summary>
		/// Dokumenty vázané na záznam o časovém úkonu nebo cestování.
		/// </summary>
		public ICollection<IsdmActivityAttachment> IsdmDocuments { get; set; } = new List<IsdmActivityAttachment>();

		/// <summary>
		/// Declares attachments as children linked through IsdmActivityId, passing true as the
		/// rule's flag. Every call returns a new array.
		/// </summary>
		public ICollection<NavigationRule> GetChildItems()
		{
			return new NavigationRule[]
			{
				new NavigationRule( typeof(IsdmActivityAttachment), nameof( IsdmActivityAttachment.IsdmActivityId ), true )
			};
		}

		/// <summary>
		/// The parent is found through IsdmActivityHeader.IsdmActivityId. This rule is built
		/// without the flag that the child rule passes.
		/// </summary>
		public ICollection<NavigationRule> GetParent()
		{
			return new NavigationRule[]
			{
				new NavigationRule( typeof(IsdmActivityHeader), nameof( IsdmActivityHeader.IsdmActivityId ) )
			};
		}
	}
}
