/*
 * Lets the user pick an email template and recipients, then composes the email through the IEmail
 * service. InitializeAsync reads the EmailTemplateParams from the navigation parameters and starts
 * loading templates for its order item. It also maps preset recipients to positions in a
 * name-sorted Recipients list, and can compose at once when settings allow skipping the choice.
 * GenerateEmailCommand confirms the template is available locally and checks attachment paths. It
 * then builds the message, navigates back and opens the composer. SelectedRecipientsIndexes holds
 * positions in Recipients, so Recipients must be filled before the indexes are set or read.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Email;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.NavigationParameters;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.Services.Email;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Xamarin.Essentials;
using Xamarin.Essentials.Interfaces;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class EmailParamsViewModel : BaseViewModel
    {
        private readonly IEmail _emailService;
        private readonly Lazy<IEmailTemplateProvider> _emailTemplateService;
        private readonly Lazy<IEmailSettings> _emailSettings;
        /// <summary>
        /// Obtained once in the constructor; OnAppearing subscribes to it so that each data sync
        /// end reloads the templates.
        /// </summary>
        private DataSyncEndedEvent _dataSyncEndedEvent;
        private ObservableCollectionExt<IEmailMessageTemplate> _templates = new ObservableCollectionExt<IEmailMessageTemplate>();
        private EmailTemplateParams _templateParams;
        private IEmailMessageTemplate _selectedTemplate;
        private ObservableCollectionExt<Recipient> _recipients = new ObservableCollectionExt<Recipient>();
        private ObservableCollectionExt<Recipient> _selectedRecipients = new ObservableCollectionExt<Recipient>();
        /// <summary>
        /// Positions in the sorted Recipients collection, not in the order of EmailData.Recipients;
        /// _GetSelectedRecipients turns them back into Recipient objects.
        /// </summary>
        private List<int> _selectedRecipientsIndexes = new List<int>();
        private ObservableCollectionExt<string> _attachmentsNames = new ObservableCollectionExt<string>();
        private bool _attachProtocolsToEmail;
        private DelegateCommand _loadTemplatesCommand;
        private DelegateCommand _syncTemplatesCommand;
        private DelegateCommand _generateEmailCommand;

        public EmailParamsViewModel(BaseServices baseServices, Lazy<IEmailTemplateProvider> emailTemplateService, Lazy<IEmailSettings> emailSettings, IEmail emailService) : base(baseServices)
        {
            Ensure.NotNull(emailTemplateService);
            Ensure.NotNull(emailService);
            Ensure.NotNull(emailSettings);

            _emailTemplateService = emailTemplateService;
            _emailService = emailService;
            _emailSettings = emailSettings;
            _dataSyncEndedEvent = EventAggr.GetEvent<DataSyncEndedEvent>();
        }

        public EmailTemplateParams TemplateParams
        {
            get
            {
                return _templateParams;
            }

            set
            {
                SetProperty(ref _templateParams, value);
            }
        }

        public ObservableCollectionExt<IEmailMessageTemplate> Templates
        {
            get
            {
                return _templates;
            }

            set
            {
                SetProperty(ref _templates, value);
            }
        }

        public IEmailMessageTemplate SelectedTemplate
        {
            get
            {
                return _selectedTemplate;
            }

            set
            {
                SetProperty(ref _selectedTemplate, value, () =>
                {
                    RaisePropertyChanged(nameof(IsTemplateHelpVisibile));
                });
            }
        }

        public ObservableCollectionExt<Recipient> Recipients
        {
            get
            {
                return _recipients;
            }

            set
            {
                SetProperty(ref _recipients, value);
            }
        }

        public ObservableCollectionExt<Recipient> SelectedRecipients
        {
            get
            {
                return _selectedRecipients;
            }

            set
            {
                SetProperty(ref _selectedRecipients, value);
            }
        }

        public List<int> SelectedRecipientsIndexes
        {
            get
            {
                return _selectedRecipientsIndexes;
            }

            set
            {
                SetProperty(ref _selectedRecipientsIndexes, value);
            }
        }

        public bool AttachProtocolsToEmail
        {
            get
            {
                return _attachProtocolsToEmail;
            }

            set
            {
                // The callback runs only when the value actually changes; it writes the choice
                // into the email settings, and _GenerateEmailCommandExecute reads the setting
                // rather than this property.
                SetProperty(ref _attachProtocolsToEmail, value, () =>
                {
                    _emailSettings.Value.AttachProtocolsToEmail = value;
                });
            }
        }

        public ObservableCollectionExt<string> AttachmentsNames
        {
            get
            {
                return _attachmentsNames;
            }

            set
            {
                SetProperty(ref _attachmentsNames, value);
            }
        }

        /// <summary>
        /// True only for an HTML template on any platform except iOS; the SelectedTemplate setter
        /// raises a change for this property.
        /// </summary>
        public bool IsTemplateHelpVisibile => SelectedTemplate != null && SelectedTemplate.TemplateFormat == EmailTemplateFormat.Html && Device.RuntimePlatform != Device.iOS;

        /// <summary>
        /// Gives a message only on UWP when the configured template format is HTML. A null or empty
        /// Templates list gets the no-template text, any other list gets the text-templates text.
        /// Every other case gives null.
        /// </summary>
        public string UwpHtmlTemplateMessage
        {
            get
            {
                if ((Templates == null || Templates.Count == 0)
                    && Device.RuntimePlatform == Device.UWP
                    && _emailSettings.Value.EmailTemplateFormat == EmailTemplateFormat.Html)
                {
                    return Localizer.GetText(nameof(CommonLang.Vld_UwpNoEmailTemplate));
                }

                if (Templates?.Count > 0
                    && Device.RuntimePlatform == Device.UWP
                    && _emailSettings.Value.EmailTemplateFormat == EmailTemplateFormat.Html)
                {
                    return Localizer.GetText(nameof(CommonLang.Vld_UwpTxtEmailTemplates));
                }

                return null;
            }
        }

        /// <summary>
        /// Has no can-execute condition, so InitializeAsync and the sync event can reload even
        /// while the view model is busy.
        /// </summary>
        public DelegateCommand LoadTemplatesCommand => _loadTemplatesCommand
            ?? (_loadTemplatesCommand = new DelegateCommand(async () => await _LoadTemplatesCommandExecute()));

        /// <summary>
        /// ObservesProperty makes the command re-evaluate its can-execute whenever IsBusy changes.
        /// </summary>
        public DelegateCommand SyncTemplatesCommand => _syncTemplatesCommand
            ?? (_syncTemplatesCommand = new DelegateCommand(async () => await _SyncTemplatesCommandExecute(), () => IsNotBusy).ObservesProperty(() => IsBusy));

        /// <summary>
        /// Enabled only when not busy and a template is chosen; both properties are observed so the
        /// button state follows them.
        /// </summary>
        public DelegateCommand GenerateEmailCommand => _generateEmailCommand
            ?? (_generateEmailCommand = new DelegateCommand(async () => await _GenerateEmailCommandExecute(),
                                                            () => IsNotBusy && SelectedTemplate != null).ObservesProperty(() => IsBusy).ObservesProperty(() => SelectedTemplate));

        private async Task _LoadTemplatesCommandExecute()
        {
            // Without navigation parameters there is nothing to load, so the command does nothing
            // and Templates keeps its contents.
            if (TemplateParams != null)
            {
                Logger.LogActivity(AnalyticsName.Command, nameof(EmailParamsViewModel) + " - Load templates");
                await RunSafe(_LoadTemplates());
            }
        }

        private async Task _LoadTemplates()
        {
            // Clearing first keeps repeated loads, such as those after each data sync, from adding
            // duplicate templates.
            Templates.Clear();
            if (TemplateParams != null)
            {
                var templates = await _emailTemplateService.Value.GetTemplatesAsync(TemplateParams.OrderItem);
                Templates.AddRange(templates, NotifyCollectionChangedAction.Add);
            }

            // Defaults to the first template, or null when none loaded, which also disables
            // GenerateEmailCommand.
            SelectedTemplate = Templates.FirstOrDefault();
            // The UWP message depends on the template count, so it is refreshed after every load.
            RaisePropertyChanged(nameof(UwpHtmlTemplateMessage));
        }

        private async Task _SyncTemplatesCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, nameof(EmailParamsViewModel) + " - Sync templates");
            await RunSafe(_emailTemplateService.Value.SyncTemplatesAsync(), Localizer.GetText(nameof(CommonLang.Bsy_Synchronizing)));
        }

        private async Task _GenerateEmailCommandExecute()
        {
            // False when the user declines a download, the download throws, or the template file
            // is missing locally; nothing is composed then.
            if (await _IsTemplateAvailable(SelectedTemplate))
            {
                if (_emailSettings.Value.AttachProtocolsToEmail)
                {
                    // An attachment counts as failed when its LocalPath is null or whitespace; one
                    // failure is enough to log every failed name and stop without composing.
                    var failedAttachments = TemplateParams.EmailData.AttachmentLinks
                        .Where(x => x.LocalPath.IsNullOrWhiteSpace())
                        .ToList();

                    if (failedAttachments.Any())
                    {
                        foreach (var failedAttachment in failedAttachments)
                        {
                            Logger.Log(AnalyticsName.Error, $"Failed to attach protocol to email: {failedAttachment.Name}");
                        }

                        await ShowErrorAsync(Localizer.GetText(nameof(CommonLang.Err_EmailAttachProtocolFailed)), null);
                        return;
                    }
                }

                var builder = new EmailMessageBuilder()
                              .Subject(TemplateParams.EmailData.Subject)
                              .GenerateBodyWith(TemplateParams?.EmailData, SelectedTemplate, _emailSettings.Value.AttachProtocolsToEmail);

                if (SelectedTemplate.TemplateFormat == EmailTemplateFormat.Html)
                {
                    builder.BodyAsHtml();
                }

                var emailMessage = builder.Build();
                // Indexes that fall outside Recipients are dropped, so To can be an empty list.
                emailMessage.To = _GetSelectedRecipients().Select(t => t.Email)?.ToList();

                if (Device.RuntimePlatform == Device.iOS && SelectedTemplate.TemplateFormat == EmailTemplateFormat.Html)
                {
                    emailMessage.BodyFormat = EmailBodyFormat.Html;
                }

                // The parameters page is left before the composer opens.
                await NavigationService.NavigateBackAsync();
                await _emailService.ComposeAsync(emailMessage);
            }
        }

        public override async Task InitializeAsync(INavigationParameters parameters)
        {
            // Loads the property from the settings; the setter writes to settings only on a
            // change, so an equal value is not written back.
            AttachProtocolsToEmail = _emailSettings.Value.AttachProtocolsToEmail;

            TemplateParams = NavigationService.GetParameterValue<EmailTemplateParams>(parameters);

            // Execute starts the asynchronous load without awaiting it, so the statements below
            // run while templates may still be loading.
            LoadTemplatesCommand.Execute();

            _SetSelectedRecipients();

            AttachmentsNames.Clear();
            if (TemplateParams.EmailData.AttachmentLinks.Any())
            {
                AttachmentsNames.Reset(TemplateParams.EmailData.AttachmentLinks.Select(t => t.Name));
            }

            // Composes immediately only when the settings skip template selection, a template is
            // selected and at least one recipient was mapped.
            if (_emailSettings.Value.SkipEmailTemplateSelection
                && SelectedTemplate != null
                && SelectedRecipients.Any())
            {
                GenerateEmailCommand.Execute();
            }
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
            // Handlers run on the UI thread because they change bound collections; the
            // subscription token is handed to StoreSubscribedEvent.
            StoreSubscribedEvent(_dataSyncEndedEvent, _dataSyncEndedEvent.Subscribe(LoadTemplatesCommand.Execute, ThreadOption.UIThread));
        }

        private void _SetSelectedRecipients()
        {
            // When either list is empty, Recipients keeps its previous contents and no index is
            // added.
            if (TemplateParams.EmailData.Recipients.Any() && TemplateParams.EmailData.PossibleRecipients.Any())
            {
                // Sorted by name, so the stored indexes follow this order. For example, possible
                // recipients named C, A, B become [A, B, C], and a preset recipient with B's email
                // maps to index 1.
                Recipients.Reset(TemplateParams.EmailData.PossibleRecipients.OrderBy(t => t.Name));

                foreach (var item in TemplateParams.EmailData.Recipients)
                {
                    // Matching is by exact Email equality; a preset recipient with no matching
                    // email is skipped, and two presets with the same email add the same index
                    // twice.
                    var r = Recipients.FirstOrDefault(x => x.Email == item.Email);
                    if (r != null)
                    {
                        var index = Recipients.IndexOf(r);
                        if (index >= 0)
                        {
                            SelectedRecipientsIndexes.Add(index);
                        }
                    }
                }
            }
        }

        private List<Recipient> _GetSelectedRecipients()
        {
            var result = new List<Recipient>();
            if (!SelectedRecipientsIndexes.IsNullOrEmpty())
            {
                // ElementAtOrDefault yields null for an out-of-range index, which the filter
                // removes. For example, indexes [1, 5] with three recipients return only the
                // recipient at position 1.
                result.AddRange(SelectedRecipientsIndexes.Select(idx => new { idx, r = Recipients.ElementAtOrDefault(idx) })
                    .Where(a => a.r != null)
                    .Select(a => a.r));
            }

            return result;
        }

        private async Task<bool> _IsTemplateAvailable(IEmailMessageTemplate template)
        {
            // The user is asked only when the template service reports that the template must be
            // downloaded; otherwise only the local-storage check below applies.
            if (await _emailTemplateService.Value.ShouldRequestDownloadAsync(template))
            {
                if (await ShowDialogAsync(Localizer.GetText(nameof(CommonLang.Dlg_Warning)),
                                          Localizer.GetText(nameof(CommonLang.Dlg_TemplateDownload)),
                                          Localizer.GetText(nameof(CommonLang.Dlg_Yes)),
                                          Localizer.GetText(nameof(CommonLang.Dlg_No))))
                {
                    // The busy state disables both sync and generate while downloading, and the
                    // finally block clears it on success and on failure.
                    SetIsBusy(busyText: Localizer.GetText(nameof(CommonLang.Bsy_Downloading)));
                    try
                    {
                        // The synced template replaces the parameter, so the local-storage check
                        // below uses the downloaded version.
                        template = await _emailTemplateService.Value.SyncTemplateAsync(template, true);
                    }
                    catch (Exception ex)
                    {
                        Logger.Log(AnalyticsName.Error, nameof(EmailParamsViewModel) + " - Sync email template failed. " + template.Name, ex, LogPriority.High);
                        await ShowErrorAsync(Localizer.GetText(nameof(CommonLang.Dlg_TemplateLoadError)));
                        return false;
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

            // Applies to downloaded and already-present templates alike; a missing file shows the
            // same load error as a failed download.
            var exists = await _emailTemplateService.Value.ExistsOnLocalStorageAsync(template);
            if (!exists)
            {
                await ShowErrorAsync(Localizer.GetText(nameof(CommonLang.Dlg_TemplateLoadError)));
                return false;
            }

            return true;
        }
    }
}
