/*
 * Lists the protocol templates for one task and generates a protocol from a tapped template, from
 * the demo template or from a file the user picks. InitializeAsync takes the
 * ProtocolGenerationParams from navigation and sets MyTaskItem from it. _LoadProtocolTemplates
 * needs both values: it reads MyTaskItem and GenerationParams.OutputFormat, and loads nothing
 * while MyTaskItem is null. Tapping or viewing a template first runs _CheckTemplateAvailable,
 * which may offer a download and then checks local storage. Generation writes Template or
 * PickedTemplate into the shared GenerationParams before calling the protocol service, then
 * navigates two levels up. The list reloads on navigation, after a manual sync, and on
 * DataSyncEndedEvent once OnAppearing has subscribed.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.Exceptions;
using ALTEVO.CALLAREL.Client.Interfaces.Protocols;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.ViewModels.Base;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.DataModelLocal;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using Prism.Events;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class ProtocolTemplateListViewModel : BaseListViewModel<IAttachment>
    {
        private DelegateCommand<IAttachment> _itemTappedCommand;
        private DelegateCommand<IAttachment> _viewProtocolTemplateCommand;
        private DelegateCommand _useDemoTemplateCommand;
        private DelegateCommand _viewDemoTemplateCommand;
        private DelegateCommand _pickTemplateCommand;
        private DelegateCommand _syncTemplatesCommand;
        private readonly IProtocolService _protocolService;
        private readonly IProtocolTemplateService _protocolTemplateService;
        private readonly Lazy<IMediaService> _mediaService;
        private readonly IProtocolSettings _protocolSettings;
        /// <summary>
        /// Fetched once in the constructor, so each OnAppearing subscribes to this same event
        /// instance.
        /// </summary>
        private DataSyncEndedEvent _dataSyncEndedEvent;

        private IMyTask _myTaskItem;
        private ProtocolGenerationParams _generationParams;
        /// <summary>
        /// Starts as an empty collection, so Items.Reset in _LoadProtocolTemplates has a target
        /// before anything is assigned.
        /// </summary>
        private ObservableCollectionExt<IAttachment> _items = new ObservableCollectionExt<IAttachment>();
        /// <summary>
        /// Runtime type name used as the prefix of every activity log entry, so a derived class
        /// logs under its own name.
        /// </summary>
        private string ViewName => GetType().Name;

        public ProtocolTemplateListViewModel(BaseServices baseServices, Lazy<IMediaService> mediaService, IProtocolService protocolService, IProtocolTemplateService protocolTemplateService, IProtocolSettings protocolSettings, ISortSettings sortSettings) : base(baseServices, sortSettings)
        {
            _protocolService = protocolService ?? throw new ArgumentNullException(nameof(protocolService));
            _protocolTemplateService = protocolTemplateService ?? throw new ArgumentNullException(nameof(protocolTemplateService));
            _mediaService = mediaService ?? throw new ArgumentNullException(nameof(mediaService));
            _protocolSettings = protocolSettings ?? throw new ArgumentNullException(nameof(protocolSettings));
            _dataSyncEndedEvent = EventAggr.GetEvent<DataSyncEndedEvent>();

            SortGroupId = PredefinedSortGroup.SortGroupTemplatesId;
            
            // An empty search matches every template; otherwise both sides are lowered, so
            // SearchText "kit" matches a template named "Kitchen Plan".
            SearchPredicate = t => string.IsNullOrEmpty(SearchText) || t.Name.ToLowerSafe().Contains(SearchText.ToLower());
        }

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

        public ProtocolGenerationParams GenerationParams
        {
            get => _generationParams;
            set => SetProperty(ref _generationParams, value);
        }

        #region commands
        /// <summary>
        /// Each command is built on first access and cached; ObservesProperty re-evaluates
        /// CanExecute whenever IsBusy changes, so no command can start while another operation
        /// holds the busy state.
        /// </summary>
        public DelegateCommand<IAttachment> ItemTappedCommand => _itemTappedCommand ?? (_itemTappedCommand = new DelegateCommand<IAttachment>(async a => await _ItemTappedExecute(a), a => IsNotBusy).ObservesProperty(() => IsBusy));
        public DelegateCommand<IAttachment> ViewProtocolTemplateCommand => _viewProtocolTemplateCommand ?? (_viewProtocolTemplateCommand = new DelegateCommand<IAttachment>(async a => await _ViewProtocolTemplateExecute(a), a => IsNotBusy).ObservesProperty(() => IsBusy));
        public DelegateCommand UseDemoTemplateCommand => _useDemoTemplateCommand ?? (_useDemoTemplateCommand = new DelegateCommand(async () => await _UseDemoTemplateExecute(), () => IsNotBusy).ObservesProperty(() => IsBusy));
        public DelegateCommand ViewDemoTemplateCommand => _viewDemoTemplateCommand ?? (_viewDemoTemplateCommand = new DelegateCommand(async () => await _ViewDemoTemplateExecute(), () => IsNotBusy).ObservesProperty(() => IsBusy));
        public DelegateCommand PickTemplateCommand => _pickTemplateCommand ?? (_pickTemplateCommand = new DelegateCommand(async () => await _PickTemplateCommandExecute(), () => IsNotBusy).ObservesProperty(() => IsBusy));
        public DelegateCommand SyncTemplatesCommand => _syncTemplatesCommand ?? (_syncTemplatesCommand = new DelegateCommand(async () => await _SyncTemplatesCommandExecute(), () => IsNotBusy).ObservesProperty(() => IsBusy));
        #endregion

        private async Task _ItemTappedExecute(IAttachment template)
        {
            Logger.LogActivity(AnalyticsName.Command, $"{ViewName} - Item tapped");

            // Stops before generation if the user declines the download or the file is still not
            // stored locally.
            if (!await _CheckTemplateAvailable(template))
                return;

            await _RunProtocolGeneration(template);
        }

        private async Task _ViewProtocolTemplateExecute(IAttachment template)
        {
            Logger.LogActivity(AnalyticsName.Command, $"{ViewName} - View template");

            if (!await _CheckTemplateAvailable(template))
                return;

            try
            {
                await _protocolTemplateService.OpenTemplateAsync(template);
            }
            catch (Exception e)
            {
                await ShowExceptionAsync(e, Localizer.GetText("Err_ProtocolTemplateOpenFailed"));
            }
        }

        /// <summary>
        /// Returns false only when the user declines the offered download or the file is missing
        /// locally afterwards. A failed download shows its error and falls through to the local
        /// storage check, which then reports the load error.
        /// </summary>
        private async Task<bool> _CheckTemplateAvailable(IAttachment template)
        {
            if (await _protocolTemplateService.ShouldRequestDownloadAsync(template))
            {
                var answer = await ShowDialogAsync(Localizer.GetText("Dlg_Warning"), Localizer.GetText("Dlg_ProtocolTemplateDownload"), Localizer.GetText("Dlg_Yes"), Localizer.GetText("Dlg_No"));
                if (answer)
                {
                    SetIsBusy(Localizer.GetText("Bsy_Downloading"));
                    try
                    {
                        template.LocalStoragePath = "";
                        template.Md5 = "";
                        template.CloudStatus = AttachmentCloudStatus.ToDownload;
                        await _protocolService.SyncProtocolAsync(template, true, true);
                    }
                    catch (Exception e)
                    {
                        // Clears the busy state before the error dialog; the finally block calls
                        // SetIsNotBusy again, so it runs twice on failure.
                        SetIsNotBusy();
                        var errorMsg = Localizer.GetText("Err_SynchronizationFailed");
                        await ShowExceptionAsync(e, errorMsg);
                        Logger.Log(AnalyticsName.Error, $"{errorMsg} {nameof(ProtocolService)}.{nameof(_protocolService.SyncProtocolAsync)}", e, LogPriority.High);
                    }
                    finally
                    {
                        SetIsNotBusy();
                    }
                }
                else
                {
                    return false;
                }
            }

            // Also reached when no download was requested or the download failed, so every
            // successful return means the file exists locally.
            if(!await _protocolTemplateService.ExistsOnLocalStorageAsync(template))
            {
                await ShowErrorAsync(Localizer.GetText("Dlg_ProtocolTemplateLoadError"));
                return false;
            }

            return true;
        }

        private async Task _UseDemoTemplateExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, $"{ViewName} - Use demo template");

            // Passing null leaves GenerationParams.Template empty when generation runs.
            await _RunProtocolGeneration(null);
        }

        /// <summary>
        /// A cancelled pick (null result) or a thrown exception shows the same error and returns
        /// without navigating. Unlike _RunProtocolGeneration, there is no online check here. Once
        /// generation starts, the finally block navigates two levels up even when generation
        /// failed.
        /// </summary>
        private async Task _PickTemplateCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, $"{ViewName} - Pick template");

            IMediaInfo template;
            try
            {
                template = await _mediaService.Value.PickFileAsync();
                if (template == null)
                {
                    await ShowErrorAsync(Localizer.GetText("Err_PickFileFailed"));
                    return;
                }
            }
            catch (Exception e)
            {
                Logger.Log(AnalyticsName.PickFile, "Pick of template file failed", e, LogPriority.Medium);
                await ShowErrorAsync(Localizer.GetText("Err_PickFileFailed"));
                return;
            }

            SetIsBusy(Localizer.GetText("Bsy_ProtocolGenerating"));
            try
            {
                if (template != null)
                {
                    // Only PickedTemplate is set; Template keeps whatever value GenerationParams
                    // already holds.
                    GenerationParams.PickedTemplate = template;
                    await _protocolService.GenerateProtocolAsync(GenerationParams);
                }
            }
            catch (Exception e)
            {
                Logger.Log(AnalyticsName.ProtocolGeneration, "Protocol generation failed (picked template)", e, LogPriority.Medium);
                await ShowExceptionAsync(e, Localizer.GetText("Err_ProtocolGenerateFailed"));
            }
            finally
            {
                SetIsNotBusy();
                await NavigationService.NavigateToAsync("../../");
            }
        }
        
        private async Task _SyncTemplatesCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, $"{ViewName} - Sync templates");
            // RunSafe handles busy state and errors for the sync; the list is reloaded afterwards
            // whether or not the sync succeeded.
            await RunSafe(_protocolTemplateService.SyncTemplatesAsync(), Localizer.GetText("Bsy_Synchronizing"));

            await LoadItemsCommandExecuteAsync();
        }

        /// <summary>
        /// Asks before continuing when offline and returns on refusal. A
        /// MissingConfigurationDataException returns early, so the user stays on this page. Any
        /// other failure is shown and still leads to navigation up. The finally block clears the
        /// busy state on every path.
        /// </summary>
        private async Task _RunProtocolGeneration(IAttachment template)
        {
            if (!await IsOnlineCanContinueAsync(Localizer.GetText("Dlg_ProtocolGenerationOffline")))
                return;
            
            SetIsBusy(Localizer.GetText("Bsy_ProtocolGenerating"));
            try
            {
                GenerationParams.Template = template;
                await _protocolService.GenerateProtocolAsync(GenerationParams);
            }
            catch (MissingConfigurationDataException e)
            {
                Logger.Log(AnalyticsName.ProtocolGeneration, "Protocol generation failed.", e, LogPriority.High);
                await ShowErrorAsync(Localizer.GetText("Msg_UserNotConfigured"));
                return;
            }
            catch (Exception e)
            {
                Logger.Log(AnalyticsName.ProtocolGeneration, "Protocol generation failed.", e, LogPriority.High);
                await ShowExceptionAsync(e, Localizer.GetText("Err_ProtocolGenerateFailed"));
            }
            finally
            {
                SetIsNotBusy();
            }

            // Reached after success or after a general failure, never after a missing
            // configuration.
            await NavigationService.NavigateToAsync("../../");
        }

        private async Task _ViewDemoTemplateExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, $"{ViewName} - View demo");

            try
            {
                // The demo template is opened in the output format from the protocol settings, not
                // in GenerationParams.OutputFormat.
                await _protocolTemplateService.OpenDefaultTemplate(_protocolSettings.ProtocolOutputFileFormat);
            }
            catch (Exception e)
            {
                await ShowExceptionAsync(e, Localizer.GetText("Err_ProtocolTemplateOpenFailed"));
            }
        }

        public override async Task LoadItemsCommandExecuteAsync()
        {
            Logger.LogActivity(AnalyticsName.Command, $"{ViewName} - Load data");
            await RunSafe(_LoadProtocolTemplates());
        }

        /// <summary>
        /// Relies on GenerationParams being non-null whenever MyTaskItem is set; InitializeAsync
        /// assigns both from the same navigation parameter.
        /// </summary>
        private async Task _LoadProtocolTemplates()
        {
            if (MyTaskItem != null)
            {
                var templates = await _protocolTemplateService.GetTemplatesAsync(MyTaskItem.OrderItem, GenerationParams.OutputFormat);
                Items.Reset(templates);   
            }
        }

        public override async Task InitializeAsync(INavigationParameters parameters)
        {
            var navParam = NavigationService.GetParameterValue<ProtocolGenerationParams>(parameters);
            // Without valid parameters the page logs an error and goes back, leaving
            // GenerationParams and MyTaskItem unset.
            if (navParam is null)
            {
                Logger.Log(AnalyticsName.Navigation, $"Navigation to {nameof(ProtocolTemplateListViewModel)} without valid parameter.", LogType.Event, LogLevel.Error, LogPriority.Medium);
                await NavigationService.NavigateBackAsync();
            }
            else
            {
                GenerationParams = navParam;
                MyTaskItem = navParam.MyTask;
            }
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            LoadItemsCommand.Execute();
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
            // The handler runs on the UI thread because it executes LoadItemsCommand, which
            // replaces the bound collection; the subscription token is stored with the event
            // through StoreSubscribedEvent.
            StoreSubscribedEvent(_dataSyncEndedEvent, _dataSyncEndedEvent.Subscribe(LoadItemsCommand.Execute, ThreadOption.UIThread));
        }

        public override void Destroy()
        {
            // Drops these cached commands, so any later access to them builds new instances.
            _itemTappedCommand = null;
            _viewProtocolTemplateCommand = null;
            _useDemoTemplateCommand = null;
            _viewDemoTemplateCommand = null;
            base.Destroy();
        }
    }
}
