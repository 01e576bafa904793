namespace ALTEVO.CALLAREL.Client
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using Localization;

    /// <summary>
    /// Manages localization texts.
    /// </summary>
    public interface ILocalizer : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets the current culture used for properly localizing dates, currency, etc.
        /// </summary>
        CultureInfo CurrentCulture { get; }

        /// <summary>
        /// Gets the selected device culture.
        /// </summary>
        CultureInfo DeviceCulture { get; }

        /// <summary>
        /// Gets the current selected language.
        /// </summary>
        Language CurrentLanguage { get; }

        /// <summary>
        /// Gets all the supported languages in the app.
        /// </summary>
        List<Language> SupportedLanguages { get; }

        /// <summary>
        /// Sets the language to the specified value.
        /// </summary>
        /// <param name="language">Language to select.</param>
        void SetLanguage(Language language);

        /// <summary>
        /// Gets the localized text according to the current set language.
        /// </summary>
        /// <param name="key">Key of the code.</param>
        /// <param name="formatArgs">Additional format arguments.</param>
        /// <returns>Localized text.</returns>
        string GetText(string key, params object[] formatArgs);

        /// <summary>
        /// Invalidates the loaded resource dictionary and so reloads it on the next GetText() call, according to the current settings.
        /// </summary>
        void Invalidate();
    }
}
