/*
 * Lets the user choose the signature template for generating a task's protocol. InitializeAsync
 * takes a ProtocolMergeParams from navigation, and the list is loaded from that task's order item
 * and output format. There are four choices: a listed template, the built-in demo, no template, or
 * a file picked from the device. Each choice writes its own fields of the shared MergeParams,
 * clears the others, and then merges. After a merge the page goes back two levels to the task's
 * protocols tab. The list reloads on every navigation to the page and after each data-sync-ended
 * event.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.Exceptions;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Navigation;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.ViewModels.Base;
using Prism.Commands;
using Prism.Navigation;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
	public class ProtocolSignatureTemplateListViewModel : BaseListViewModel<IAttachment>
	{
		/// <summary>
		/// Each service is wrapped in Lazy, so it is resolved only when .Value is first read, not
		/// when the view model is built.
		/// </summary>
		private readonly Lazy<IProtocolService> _protocolService;
		private readonly Lazy<IProtocolTemplateService> _protocolTemplateService;
		private readonly Lazy<IMediaService> _mediaService;
		private readonly Lazy<IProtocolSettings> _protocolSettings;
		/// <summary>
		/// Fetched once in the constructor, so each OnAppearing subscribes to the same event
		/// instance.
		/// </summary>
		private readonly DataSyncEndedEvent _dataSyncEndedEvent;
		private IMyTask _myTaskItem;
		/// <summary>
		/// Starts as an empty collection so that _LoadProtocolTemplates can call Reset on it before
		/// any assignment happens.
		/// </summary>
		private ObservableCollectionExt<IAttachment> _items = new ObservableCollectionExt<IAttachment>();
		/// <summary>
		/// Shared state that every command writes into before calling MergeProtocolsAsync. It stays
		/// null until InitializeAsync gets a valid parameter, and the command handlers depend on it
		/// being set.
		/// </summary>
		private ProtocolMergeParams _mergeParams;

		private DelegateCommand<IAttachment> _itemTappedCommand;
		private DelegateCommand<IAttachment> _viewProtocolTemplateCommand;
		private DelegateCommand _useNoneTemplateCommand;
		private DelegateCommand _useDemoTemplateCommand;
		private DelegateCommand _viewDemoTemplateCommand;
		private DelegateCommand _pickTemplateCommand;
		private DelegateCommand _syncTemplatesCommand;

		public ProtocolSignatureTemplateListViewModel(BaseServices baseServices,
													  Lazy<IMediaService> mediaService,
													  Lazy<IProtocolService> protocolService,
													  Lazy<IProtocolTemplateService> protocolTemplateService,
													  Lazy<IProtocolSettings> protocolSettings,
													  ISortSettings sortSettings) : base(baseServices, sortSettings)
		{
			_protocolService = protocolService ?? throw new ArgumentNullException(nameof(protocolService));
			_protocolTemplateService = protocolTemplateService ?? throw new ArgumentNullException(nameof(protocolTemplateService));
			_mediaService = mediaService ?? throw new ArgumentNullException(nameof(mediaService));
			_protocolSettings = protocolSettings ?? throw new ArgumentNullException(nameof(protocolSettings));

			_dataSyncEndedEvent = EventAggr.GetEvent<DataSyncEndedEvent>();

			SortGroupId = PredefinedSortGroup.SortGroupTemplatesId;
			// An empty search text matches every item. Otherwise both sides are lowercased, so the
			// text "SIG" matches a template named "Protocol Signature".
			SearchPredicate = new Predicate<IAttachment>(a =>
					  string.IsNullOrEmpty(SearchText) || a.Name.ToLowerSafe().Contains(SearchText.ToLower()));
		}

		#region Properties

		public IMyTask MyTaskItem
		{
			get => _myTaskItem;
			set => SetProperty(ref _myTaskItem, value);
		}
		public override ObservableCollectionExt<IAttachment> Items
		{
			get => _items;
			set => SetProperty(ref _items, value);
		}

		public ProtocolMergeParams MergeParams
		{
			get => _mergeParams;
			set => SetProperty(ref _mergeParams, value);
		}
		#endregion

		#region Commands
		/// <summary>
		/// ObservesProperty re-evaluates the can-execute check whenever IsBusy changes, so tapping
		/// is disabled while busy. The view commands below have no such check and stay enabled.
		/// </summary>
		public DelegateCommand<IAttachment> ItemTappedCommand => _itemTappedCommand ?? (_itemTappedCommand =
				   new DelegateCommand<IAttachment>(async (a) => await _ItemTappedExecute(a),
									   (a) => IsNotBusy).ObservesProperty(() => IsBusy));

		public DelegateCommand<IAttachment> ViewProtocolTemplateCommand => _viewProtocolTemplateCommand ?? (_viewProtocolTemplateCommand =
				   new DelegateCommand<IAttachment>(async (a) => await _ViewProtocolTemplateExecute(a)));

		public DelegateCommand UseNoneTemplateCommand => _useNoneTemplateCommand ?? (_useNoneTemplateCommand =
				   new DelegateCommand(async () => await _UseNoneTemplateExecute(),
									   () => IsNotBusy).ObservesProperty(() => IsBusy));

		public DelegateCommand UseDemoTemplateCommand => _useDemoTemplateCommand ?? (_useDemoTemplateCommand =
				   new DelegateCommand(async () => await _UseDemoTemplateExecute(),
									   () => IsNotBusy).ObservesProperty(() => IsBusy));

		public DelegateCommand ViewDemoTemplateCommand => _viewDemoTemplateCommand ?? (_viewDemoTemplateCommand =
				   new DelegateCommand(async () => await _ViewDemoTemplateExecute()));

		public DelegateCommand PickTemplateCommand => _pickTemplateCommand ?? (_pickTemplateCommand =
				   new DelegateCommand(async () => await _PickTemplateCommandExecute()));

		public DelegateCommand SyncTemplatesCommand => _syncTemplatesCommand ?? (_syncTemplatesCommand =
				   new DelegateCommand(async () => await _SyncTemplatesCommandExecute(),
									   () => IsNotBusy).ObservesProperty(() => IsBusy));

		#endregion

		#region Helper methods

		/// <summary>
		/// Merges only after the template is confirmed to be on local storage. It then marks the
		/// tapped template as the single source by clearing IsUseDefault and PickedTemplate.
		/// </summary>
		private async Task _ItemTappedExecute(IAttachment template)
		{
			Logger.LogActivity(AnalyticsName.Command, $"{nameof(ProtocolSignatureTemplateListViewModel)} - Item tapped");

			if (!await _CheckTemplateAvailable(template))
			{
				return;
			}
			MergeParams.IsUseDefault = false;
			MergeParams.PickedTemplate = null;
			MergeParams.Template = template;
			await _RunProtocolMerge();
		}
		private async Task _ViewProtocolTemplateExecute(IAttachment template)
		{
			Logger.LogActivity(AnalyticsName.Command, $"{nameof(ProtocolSignatureTemplateListViewModel)} - View template");

			if (!await _CheckTemplateAvailable(template))
			{
				return;
			}
			try
			{
				// Failures to open the template are shown to the user and not rethrown, so the
				// command itself never faults.
				await _protocolTemplateService.Value.OpenTemplateAsync(template);
			}
			catch (Exception e)
			{
				await ShowExceptionAsync(e, Localizer.GetText("Err_ProtocolTemplateOpenFailed"));
			}
		}

		/// <summary>
		/// Returns false if the user declines the download prompt or if the file is still missing
		/// afterwards. A declined prompt shows no error, but a missing file shows one.
		/// </summary>
		private async Task<bool> _CheckTemplateAvailable(IAttachment template)
		{
			if (await _protocolTemplateService.Value.ShouldRequestDownloadAsync(template))
			{
				if (await ShowDialogAsync(Localizer.GetText("Dlg_Warning"), Localizer.GetText("Dlg_ProtocolTemplateDownload"),
										  Localizer.GetText("Dlg_Yes"), Localizer.GetText("Dlg_No")))
				{
					// The busy state is held around the sync, which disables the IsBusy-guarded
					// commands during the download.
					SetIsBusy(Localizer.GetText("Bsy_Downloading"));

					// Asks for the attachment content even if connection settings would normally
					// skip it. A failed sync does not return here; the local-storage check below
					// decides the result.
					await RunSafe(_protocolService.Value.SyncProtocolAsync(template, ignoreConnectionSettingsAttachmentContent: true), Localizer.GetText("Bsy_Synchronizing"),
							   Localizer.GetText("Err_SynchronizationFailed"));
					SetIsNotBusy();
				} else
				{
					return false;
				}
			}
			// This check runs whether or not a download was requested. A template that needs no
			// download but is absent locally is still rejected.
			if (!await _protocolTemplateService.Value.ExistsOnLocalStorageAsync(template))
			{
				await ShowErrorAsync(Localizer.GetText("Dlg_ProtocolTemplateLoadError"));
				return false;
			}
			return true;
		}

		private async Task _UseDemoTemplateExecute()
		{
			Logger.LogActivity(AnalyticsName.Command, $"{nameof(ProtocolSignatureTemplateListViewModel)} - Use demo template");

			// IsUseDefault set to true with both template fields null selects the built-in demo
			// template for the merge.
			MergeParams.IsUseDefault = true;
			MergeParams.Template = null;
			MergeParams.PickedTemplate = null;
			await _RunProtocolMerge();
		}

		private async Task _UseNoneTemplateExecute()
		{
			Logger.LogActivity(AnalyticsName.Command, $"{nameof(ProtocolSignatureTemplateListViewModel)} - Use demo template");

			// All three fields cleared, with IsUseDefault false, means the merge runs with no
			// template at all.
			MergeParams.Template = null;
			MergeParams.PickedTemplate = null;
			MergeParams.IsUseDefault = false;
			await _RunProtocolMerge();
		}

		/// <summary>
		/// Unlike _RunProtocolMerge, this path does no online check. It also navigates back in
		/// finally, so it leaves the page even after a merge failure.
		/// </summary>
		private async Task _PickTemplateCommandExecute()
		{
			Logger.LogActivity(AnalyticsName.Command, $"{nameof(ProtocolSignatureTemplateListViewModel)} - Pick template");

			IMediaInfo template = null;
			try
			{
				// A null result ends the command without going busy and without navigating, so the
				// user stays on the list.
				template = await _mediaService.Value.PickFileAsync();
				if (template == null)
				{
					return;
				}
			}
			catch (Exception e)
			{
				// A failure while picking is logged and shown, and the command returns before any
				// merge is attempted.
				Logger.Log(AnalyticsName.PickFile, "Pick of template file failed", e);
				await ShowErrorAsync(Localizer.GetText("Err_PickFileFailed"));
				return;
			}

			SetIsBusy(Localizer.GetText("Bsy_ProtocolGenerating"));

			try
			{
				if (template != null)
				{
					MergeParams.IsUseDefault = false;
					MergeParams.Template = null;
					MergeParams.PickedTemplate = template;
					await _protocolService.Value.MergeProtocolsAsync(MergeParams);
				}
			}
			catch (Exception ex)
			{
				await ShowExceptionAsync(ex, Localizer.GetText("Err_ProtocolGenerateFailed"));
			}
			finally
			{
				SetIsNotBusy();
				// Runs after both success and failure, returning to the task with the protocols
				// tab focused.
				var parameters = new MyTaskNavigationParams { MyTask = MergeParams.MyTask, TabToFocusOn = NavigationConstants.TabMyTaskProtocols };
				await NavigationService.NavigateToAsync("../../", parameters, animated: true);
			}
		}

		private async Task _SyncTemplatesCommandExecute()
		{
			Logger.LogActivity(AnalyticsName.Command, $"{nameof(ProtocolSignatureTemplateListViewModel)} - Sync templates");

			await RunSafe(_protocolTemplateService.Value.SyncSignatureTemplateContentAsync(), Localizer.GetText("Bsy_Synchronizing"));
		}

		/// <summary>
		/// Shared by the tap, demo and none commands. If IsOnlineCanContinueAsync returns false, it
		/// leaves without going busy or navigating.
		/// </summary>
		private async Task _RunProtocolMerge()
		{
			if (!await IsOnlineCanContinueAsync(Localizer.GetText("Dlg_ProtocolGenerationOffline")))
			{
				return;
			}
			SetIsBusy(Localizer.GetText("Bsy_ProtocolGenerating"));

			try
			{
				await _protocolService.Value.MergeProtocolsAsync(MergeParams);
			}
			catch (MissingConfigurationDataException ex)
			{
				// A missing configuration is logged at high priority and gets its own message. The
				// return still passes through finally, which clears busy, but skips the navigation
				// below.
				Logger.Log(AnalyticsName.ProtocolGeneration, "Protocol generation failed.", e: ex, logPriority: LogPriority.High);
				await ShowErrorAsync(Localizer.GetText("Msg_UserNotConfigured"));
				return;
			}
			catch (Exception ex)
			{
				// Any other failure is shown, and execution then continues to the navigation, so
				// the page closes anyway.
				await ShowExceptionAsync(ex, Localizer.GetText("Err_ProtocolGenerateFailed"));
			}
			finally
			{
				SetIsNotBusy();
			}
			var parameters = new MyTaskNavigationParams { MyTask = MergeParams.MyTask, TabToFocusOn = NavigationConstants.TabMyTaskProtocols };
			// "../../" leaves this page and the page before it, landing on the task with the
			// protocols tab focused.
			await NavigationService.NavigateToAsync("../../", parameters, animated: true);
		}

		private async Task _ViewDemoTemplateExecute()
		{
			Logger.LogActivity(AnalyticsName.Command, $"{nameof(ProtocolSignatureTemplateListViewModel)} - View demo");

			try
			{
				// The demo opens in the same output format the merge will produce.
				await _protocolTemplateService.Value.OpenDefaultSignatureTemplate(MergeParams.OutputFormat);
			}
			catch (Exception ex)
			{
				await ShowExceptionAsync(ex, Localizer.GetText("Err_ProtocolTemplateOpenFailed"));
			}
		}

		#endregion

		#region BaseListViewModel methods

		/// <summary>Load item list</summary>
		public override async Task LoadItemsCommandExecuteAsync()
		{
			Logger.LogActivity(AnalyticsName.Command, $"{nameof(ProtocolSignatureTemplateListViewModel)} - Load data");

			// RunSafe wraps the load, so its failures go through the base class handling instead
			// of faulting the command.
			await RunSafe(_LoadProtocolTemplates());
		}

		private async Task _LoadProtocolTemplates()
		{
			// With no task set, the list is left unchanged.
			if (MyTaskItem != null)
			{
				ICollection<IAttachment> templates = await _protocolTemplateService.Value.GetSignatureTemplatesAsync(MyTaskItem.OrderItem, MergeParams.OutputFormat);
				// Refills the existing collection through Reset instead of assigning a new one to
				// Items.
				Items.Reset(templates);
			}
		}

		#endregion

		#region BasePageViewModel methods

		public override async Task InitializeAsync(INavigationParameters parameters)
		{
			// If the parameter is missing, an error is logged and the page navigates back, leaving
			// MergeParams and MyTaskItem unset.
			var mergeParams = NavigationService.GetParameterValue<ProtocolMergeParams>(parameters);
			if (mergeParams == null)
			{
				Logger.Log(AnalyticsName.Navigation, $"Navigation to {nameof(ProtocolSignatureTemplateListViewModel)} without valid parameter.",
							LogType.Event, LogLevel.Error, LogPriority.Medium);
				await NavigationService.NavigateBackAsync();
				return;
			}
			else
			{
				MergeParams = mergeParams;
				MyTaskItem = mergeParams.MyTask;
			}
		}

		public override void OnNavigatedTo(INavigationParameters parameters)
		{
			base.OnNavigatedTo(parameters);

			// Runs the load on every navigation to the page, so returning to it refreshes the
			// list.
			LoadItemsCommand.Execute();
		}

		public override void OnAppearing()
		{
			base.OnAppearing();

			// Subscribes on each appearance and hands the token to StoreSubscribedEvent, so a
			// finished data sync runs LoadItemsCommand again.
			StoreSubscribedEvent(_dataSyncEndedEvent, _dataSyncEndedEvent.Subscribe(LoadItemsCommand.Execute));
		}

		public override void Destroy()
		{
			// Dropping the cached commands means the lazy getters would build new instances if the
			// properties were read again.
			_itemTappedCommand = null;
			_viewProtocolTemplateCommand = null;
			_useDemoTemplateCommand = null;
			_viewDemoTemplateCommand = null;

			base.Destroy();
		}
		#endregion
	}
}
