namespace ALTEVO.CALLAREL.Client.Services
{
    using ALTEVO.CALLAREL.Client.Interfaces;
    using ALTEVO.CALLAREL.Client.Interfaces.AppSettings;
    using ALTEVO.CALLAREL.Client.Interfaces.Email;
    using ALTEVO.CALLAREL.Client.Interfaces.Settings;
    using ALTEVO.CALLAREL.Client.Services.Settings;
    using Prism.Events;
    using System;
    using System.Threading.Tasks;

    /// <summary>
    /// Represents the email settings.
    /// </summary>
    /// <seealso cref="BaseSettings" />
    /// <seealso cref="IEmailSettings" />
    public class EmailSettings : BaseSettings, IEmailSettings
    {
        private static EmailTemplateFormat _defaultEmailTemplateFormat = EmailTemplateFormat.Html;

        /// <summary>
        /// Initializes a new instance of the <see cref="EmailSettings" /> class.
        /// </summary>
        /// <param name="appSettingsProvider">The application settings provider.</param>
        /// <param name="eventAggregator">The event aggregator.</param>
        public EmailSettings(Lazy<IAppSettingsProvider> appSettingsProvider, IEventAggregator eventAggregator)
            : base(eventAggregator, appSettingsProvider)
        {
        }

        /// <summary>
        /// Gets or sets the type of the email template.
        /// </summary>
        /// <value>
        /// The type of the email template.
        /// </value>
        public EmailTemplateFormat EmailTemplateFormat
        {
            // Reads the stored format and falls back to Html when nothing is stored.
            get => AppSettingsProvider.GetSettingValue<EmailTemplateFormat>(nameof(EmailTemplateFormat), _defaultEmailTemplateFormat);
            set => AppSettingsProvider.SetSettingValue<EmailTemplateFormat>(nameof(EmailTemplateFormat), value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether skip email template selection.
        /// </summary>
        /// <value>
        /// <c>true</c> if skip email template selection; otherwise, <c>false</c>.
        /// </value>
        public bool SkipEmailTemplateSelection
        {
            // Template selection is shown unless this has been set to true.
            get => AppSettingsProvider.GetSettingValue<bool>(nameof(SkipEmailTemplateSelection), false);
            set => AppSettingsProvider.SetSettingValue<bool>(nameof(SkipEmailTemplateSelection), value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether [attach protocols to email].
        /// </summary>
        /// <value>
        /// <c>true</c> if [attach protocols to email]; otherwise, <c>false</c>.
        /// </value>
        public bool AttachProtocolsToEmail
        {
            // Protocols are not attached unless this has been set to true.
            get => AppSettingsProvider.GetSettingValue<bool>(nameof(AttachProtocolsToEmail), false);
            set => AppSettingsProvider.SetSettingValue<bool>(nameof(AttachProtocolsToEmail), value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show default email templates.
        /// </summary>
        /// <value>
        ///   <c>true</c> if default email templates should be shown; otherwise, <c>false</c>.
        /// </value>
        public bool ShowDefaultEmailTemplates
        {
            // The read default is true, and ResetAsync falls back to true for this key when the
            // provider gives no default.
            get => AppSettingsProvider.GetSettingValue<bool>(nameof(ShowDefaultEmailTemplates), true);
            set => AppSettingsProvider.SetSettingValue<bool>(nameof(ShowDefaultEmailTemplates), value);
        }

        /// <summary>
        /// Resets the settings to the default/blank state.
        /// </summary>
        /// <returns></returns>
        public override Task ResetAsync()
        {
            // The fallbacks here must stay equal to the ones in the getters above for the reset to
            // match a fresh install.
            EmailTemplateFormat = AppSettingsProvider.GetSettingDefaultValue<EmailTemplateFormat>(nameof(EmailTemplateFormat), _defaultEmailTemplateFormat);
            SkipEmailTemplateSelection = AppSettingsProvider.GetSettingDefaultValue<bool>(nameof(SkipEmailTemplateSelection), false);
            AttachProtocolsToEmail = AppSettingsProvider.GetSettingDefaultValue<bool>(nameof(AttachProtocolsToEmail), false);
            ShowDefaultEmailTemplates = AppSettingsProvider.GetSettingDefaultValue<bool>(nameof(ShowDefaultEmailTemplates), true);
            return Task.CompletedTask;
        }
    }
}
