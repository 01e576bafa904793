/*
 * Backs the email template settings page: whether template selection is skipped, the template
 * format, whether protocols are attached, and commands that open the default HTML or text
 * template. The settings and template provider arrive as Lazy values, but the constructor resolves
 * the settings at once by passing emailSettings.Value to the base class. Each property writes
 * through to the settings when it changes and is reloaded from them whenever the page is navigated
 * to.
 */
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Email;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Navigation;
using ALTEVO.CALLAREL.Client.Services;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class SettingsEmailTemplateViewModel : BaseSettingsViewModel
    {
        #region Private fields

        private readonly Lazy<IEmailSettings> _emailSettings;
        private readonly Lazy<IEmailTemplateProvider> _emailTemplateService;

        private bool _skipEmailTemplateSelection;
        private EmailTemplateFormat _emailTemplateFormat;
        private bool _attachProtocolsToEmail;

        #endregion Private fields

        #region Commands

        private DelegateCommand _openHtmlTemplateCommand;
        private DelegateCommand _openTxtTemplateCommand;

        #endregion Commands

        #region Constructors        

        public SettingsEmailTemplateViewModel(
            BaseServices baseServices,
            Lazy<IEmailSettings> emailSettings,
            Lazy<IEmailTemplateProvider> emailTemplateService) : base(baseServices, emailSettings.Value)
        {
            _emailSettings = emailSettings ?? throw new ArgumentNullException(nameof(emailSettings));
            _emailTemplateService = emailTemplateService ?? throw new ArgumentNullException(nameof(emailTemplateService));
        }

        #endregion Constructors

        #region Properties

        public bool SkipEmailTemplateSelection
        {
            get => _skipEmailTemplateSelection;
            set => SetProperty(ref _skipEmailTemplateSelection, value,
                () => _emailSettings.Value.SkipEmailTemplateSelection = value);
        }

        public EmailTemplateFormat EmailTemplateFormat
        {
            get => _emailTemplateFormat;
            set => SetProperty(ref _emailTemplateFormat, value,
                () =>
                {
                    _emailSettings.Value.EmailTemplateFormat = value;
                    // IsHtmlTemplateSelectedForUwp is computed from the format, so its change has
                    // to be raised by hand here.
                    RaisePropertyChanged(nameof(IsHtmlTemplateSelectedForUwp));
                });
        }

        public bool AttachProtocolsToEmail
        {
            get => _attachProtocolsToEmail;
            set => SetProperty(ref _attachProtocolsToEmail, value,
                () => _emailSettings.Value.AttachProtocolsToEmail = value);
        }

        /// <summary>
        /// True only when the HTML format is chosen and the app runs on UWP.
        /// </summary>
        public bool IsHtmlTemplateSelectedForUwp => EmailTemplateFormat == EmailTemplateFormat.Html && Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.UWP;

        #endregion Properties

        #region Commands

        public DelegateCommand OpenHtmlTemplateCommand =>
            _openHtmlTemplateCommand ?? (_openHtmlTemplateCommand = new DelegateCommand(async () => await _OpenEmailTemplateExecute(EmailTemplateFormat.Html)));

        public DelegateCommand OpenTxtTemplateCommand =>
            _openTxtTemplateCommand ?? (_openTxtTemplateCommand = new DelegateCommand(async () => await _OpenEmailTemplateExecute(EmailTemplateFormat.Txt)));


        /// <summary>
        /// Logs the request, then asks the template provider to open the default template of the
        /// given format; any exception is shown with a localized error instead of leaving the
        /// command.
        /// </summary>
        private async Task _OpenEmailTemplateExecute(EmailTemplateFormat emailTemplateFormat)
        {
            Logger.LogActivity(AnalyticsName.Command, $"{nameof(SettingsEmailTemplateViewModel)} - View {emailTemplateFormat} template");
            try
            {
                await _emailTemplateService.Value.OpenDefaultTemplate(emailTemplateFormat);
            }
            catch (Exception exception)
            {
                await ShowExceptionAsync(exception, Localizer.GetText("Err_EmailTemplateOpenFailed"));
            }
        }
        #endregion Commands

        #region Override/Event Functions

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Loading through the setters raises notifications; each callback writes the value
            // back only when it differs from the field, which starts at its default, so values
            // equal to false or the default format write nothing.
            EmailTemplateFormat = _emailSettings.Value.EmailTemplateFormat;
            SkipEmailTemplateSelection = _emailSettings.Value.SkipEmailTemplateSelection;
            AttachProtocolsToEmail = _emailSettings.Value.AttachProtocolsToEmail;
        }

        #endregion Override/Event Functions

    }
}
