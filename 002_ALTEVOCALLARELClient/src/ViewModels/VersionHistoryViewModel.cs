/*
 * Shows the version history: each navigation to the page reads an embedded JSON resource into
 * VersionInfo entries and sorts them. It then localizes each entry's description and refills the
 * bound Items collection.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.Upgrade;
using Newtonsoft.Json;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using static ALTEVO.CALLAREL.Client.Helpers.ResourceLoader;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
	/// <summary>
	/// Description is overwritten at runtime from DescriptionCode, so any value for it in the JSON
	/// is replaced.
	/// </summary>
	public class VersionInfo
	{
		public string Version { get; set; }
		public TypeOfChange TypeOfChange { get; set; }
		public string DescriptionCode { get; set; }
		public string Description { get; set; }
	}

	public class VersionHistoryViewModel : BaseViewModel
	{
		ObservableCollectionExt<VersionInfo> _items = new ObservableCollectionExt<VersionInfo>();

		public VersionHistoryViewModel(BaseServices baseServices) : base(baseServices)
		{
		}

		public ObservableCollectionExt<VersionInfo> Items
		{
			get => _items;
			set => SetProperty(ref _items, value);
		}

		public override void OnNavigatedTo(INavigationParameters parameters)
		{
			var jsonString = GetEmbeddedResourceString(CurrentAssembly, "VersionsInfo.json");
			// Ordered by Version text descending, then by DescriptionCode ascending within a
			// version.
			var loadedItems = JsonConvert.DeserializeObject<List<VersionInfo>>(jsonString).OrderByDescending(x=>x.Version).ThenBy(x=>x.DescriptionCode).ToList();
			foreach(var item in loadedItems)
			{
				item.Description = Localizer.GetText(item.DescriptionCode);
			}

			// Items is refilled in place rather than reassigned, so bindings keep the same
			// collection instance.
			Items.Reset(loadedItems);
		}

	}
}
