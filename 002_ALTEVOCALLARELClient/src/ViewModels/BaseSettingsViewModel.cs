/*
 * Exposes the app settings and a bindable list of setting groups, and turns a tap on a group into
 * navigation. The tapped command passes the group to a private handler. The handler ignores a
 * group that has no value or no destination page. Otherwise it navigates to that page and passes
 * the group's children along only when there are some.
 */
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Models.Settings;
using ALTEVO.CALLAREL.Client.Services;
using Prism.Commands;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
	public class BaseSettingsViewModel : BaseViewModel
	{
		#region Fields

		private bool _hasSettingItems;

		/// <summary>
		/// Starts as an empty collection, so bindings see no null unless a caller assigns one.
		/// </summary>
		private ObservableCollectionExt<SettingDisplayGroup<ISettingDisplayItem>> _settingItems = new ObservableCollectionExt<SettingDisplayGroup<ISettingDisplayItem>>();
		private DelegateCommand<SettingDisplayGroup<ISettingDisplayItem>> _settingItemTappedCommand;

		#endregion

		#region ctor

		public BaseSettingsViewModel(BaseServices baseServices, IBaseSettings settings)
			: base(baseServices)
		{
			AppSettings = settings;
		}

		#endregion

		#region Public Properties
		public IBaseSettings AppSettings { get; private set; }

		public ObservableCollectionExt<SettingDisplayGroup<ISettingDisplayItem>> SettingItems
		{
			get { return _settingItems; }
			set { SetProperty(ref _settingItems, value); }
		}
		public bool HasSettingItems
		{
			get { return _hasSettingItems; }
			set { SetProperty(ref _hasSettingItems, value); }
		}
		/// <summary>
		/// Created on first read and cached in the field, so every binding shares one command
		/// instance.
		/// </summary>
		public DelegateCommand<SettingDisplayGroup<ISettingDisplayItem>> SettingItemTappedCommand => _settingItemTappedCommand
			?? (_settingItemTappedCommand = new DelegateCommand<SettingDisplayGroup<ISettingDisplayItem>>(async (g) => await _SettingItemTappedCommandExecute(g)));

		#endregion

		#region Private Mehods

		private async Task _SettingItemTappedCommandExecute(SettingDisplayGroup<ISettingDisplayItem> settingGroup)
		{
			if (settingGroup?.Value == null || settingGroup.Value.DestinationPageName.IsNullOrEmpty())
				return;

			// A group without children opens its page with no parameter. A group with children
			// hands them over as the navigation parameter.
			if (settingGroup.Childs.IsNullOrEmpty())
			{
				await NavigationService.NavigateToAsync(settingGroup.Value.DestinationPageName);
			}
			else
			{
				await NavigationService.NavigateToAsync(settingGroup.Value.DestinationPageName, settingGroup.Childs);
			}
		}

		#endregion
	}
}
