/*
 * Backs the About page: on initialization it fills four bindable text properties from the app
 * version and from the environment service's current user, scope and client, each shown as two
 * lines. It also offers a command that opens the version history page.
 */
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Services;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials.Interfaces;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
	public class AboutViewModel : BaseViewModel
	{
		private string _versionInfo;
		private string _userInfo;
		private string _scopeInfo;
		private string _clientInfo;
		private DelegateCommand _openVersionHistoryCommand;

		private IAppInfo AppInfo { get; }
		private ILocalEnvironmentService EnvironmentService { get; }

		public AboutViewModel(BaseServices baseServices, ILocalEnvironmentService localEnvironmentService, IAppInfo appInfo)
			: base(baseServices)
		{
			// Both dependencies are checked here because InitializeAsync reads them later.
			EnvironmentService = Ensure.NotNull(localEnvironmentService, null);
			AppInfo = Ensure.NotNull(appInfo, null);
		}

		public string VersionInfo
		{
			get => _versionInfo;
			set => SetProperty(ref _versionInfo, value);
		}

		public string UserInfo
		{
			get => _userInfo;
			set => SetProperty(ref _userInfo, value);
		}

		public string ScopeInfo
		{
			get => _scopeInfo;
			set => SetProperty(ref _scopeInfo, value);
		}

		public string ClientInfo
		{
			get => _clientInfo;
			set => SetProperty(ref _clientInfo, value);
		}

		/// <summary>
		/// The command is built on first access and then reused, so every binding gets the same
		/// instance.
		/// </summary>
		public DelegateCommand OpenVersionHistoryCommand =>
			_openVersionHistoryCommand ?? (_openVersionHistoryCommand = new DelegateCommand(async () =>
				await NavigationService.NavigateToAsync("VersionHistoryPage")));

		public override async Task InitializeAsync(INavigationParameters parameters)
		{
			await base.InitializeAsync(parameters);
			VersionInfo = AppInfo.VersionString;
			// Null-conditionals only blank their part, because null concatenates as an empty
			// string: with no current user the text is a newline followed by the user id.
			UserInfo = EnvironmentService.CurrentUser?.FullName + Environment.NewLine +
			           EnvironmentService.CurrentEnvironment?.UserId;
			// Scope and Client are dereferenced without null checks, so CurrentEnvironment, its
			// Scope and its Client must be set before this page initializes.
			ScopeInfo = EnvironmentService.CurrentEnvironment.Scope.Name + Environment.NewLine +
			            EnvironmentService.CurrentEnvironment.Scope.Description;
			ClientInfo = EnvironmentService.CurrentEnvironment.Client.Name + Environment.NewLine +
			             EnvironmentService.CurrentEnvironment.Client.Description;
		}
	}
}
