/*
 * Resolves localized strings from the CALLARELResource resource manager and switches the UI
 * culture. The chosen language id is stored in Preferences; the constructor builds the supported
 * list and reapplies the stored language. Applying a language sets the thread UI culture and the
 * resource culture together, then publishes LanguageChangedEvent and a PropertyChanged for all
 * properties so bindings to the indexer refresh. GetText falls back to the key itself when lookup
 * throws or finds nothing.
 */
using ALTEVO.CALLAREL.Client.Resources;

using Prism.Events;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;

using Xamarin.Essentials;

namespace ALTEVO.CALLAREL.Client.Localization
{
    /// <summary>
    /// Help class for accessing and translating CALLAREL resources
    /// </summary>
    public class ResxLocalizer : ILocalizer
    {
        private const string CurrentLanguageIdKey = "CurrentLanguageId";

        private IEventAggregator EventAggr { get; }

        /// <summary>
        /// Ctor
        /// </summary>
        public ResxLocalizer(IEventAggregator eventAggregator)
        {
            EventAggr = eventAggregator ?? throw new ArgumentNullException(nameof(eventAggregator));
            // The SystemDefault entry must stay first, because CurrentLanguage falls back to index
            // 0.
            SupportedLanguages = new List<Language>
            {
                new Language(LanguageId.SystemDefault, null, "Auto"),
                new Language(LanguageId.English, "en-US"),
                new Language(LanguageId.German, "de-DE"),
                new Language(LanguageId.Czech, "cs-CZ"),
                new Language(LanguageId.Slovak, "sk-SK")
            };
            // Writes the stored id back and applies its culture; at this point PropertyChanged has
            // no subscribers, so only the published event can reach listeners.
            SetLanguage(CurrentLanguage);
        }

        /// <summary>
        /// Implementaion of INotifyPropertyChanged
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Current UI Culture Info based on CALLAREL.Resources CALLARELResource.Culture and System.Threading.Thread.CurrentThread.CurrentUICulture
        /// </summary>
        public CultureInfo CurrentCulture => CALLARELResource.Culture ?? Thread.CurrentThread.CurrentUICulture;

        /// <summary>
        /// Current language based on CurrentLanguageIdKey passed to Preferences.Set method
        /// </summary>
        public Language CurrentLanguage
        {
            get
            {
                // A stored id with no matching entry, including the -1 returned when nothing is
                // stored unless an entry uses that value, falls back to SupportedLanguages[0].
                var id = (LanguageId)Preferences.Get(CurrentLanguageIdKey, -1);
                return SupportedLanguages.Find(t => t.Id == id) ?? SupportedLanguages[0];
            }
        }

        /// <summary>
        /// Device Culture
        /// </summary>
        public CultureInfo DeviceCulture => CultureInfo.InstalledUICulture;

        /// <summary>
        /// All supported languages
        /// </summary>
        public List<Language> SupportedLanguages { get; }

        /// <summary>
        /// Returns text from current CALLARELResources
        /// </summary>
        public string GetText(string key, params object[] formatArgs)
        {
            // "Resource key" is passed as the parameter name of the exception.
            if (string.IsNullOrEmpty(key))
                throw new ArgumentNullException("Resource key");

            string translated;
            try
            {
                // With a null Culture the resource manager looks up the current UI culture.
                translated = CALLARELResource.ResourceManager.GetString(key, CALLARELResource.Culture);
            }
            catch
            {
                // Any lookup failure yields the key itself, so callers still get display text.
                translated = key;
            }

            // A missing resource returns the key without applying formatArgs.
            if (translated == null)
                return key;

            //CALLAREL resources may contain {0} placeholders that are formatted when formatArgs are provided:
            if (CALLARELResource.Culture != null && !string.IsNullOrEmpty(translated) && (formatArgs != null && formatArgs.Length != 0))
                translated = string.Format(CALLARELResource.Culture, translated, formatArgs);

            return translated;
        }

        /// <summary>
        /// Sets the application language
        /// </summary>
        public void SetLanguage(Language language)
        {
            if (language == null)
                throw new ArgumentNullException(nameof(language));

            // The id is stored before the culture changes, so CurrentLanguage already reflects it
            // when listeners react.
            Preferences.Set(CurrentLanguageIdKey, (int)language.Id);

            if (language.Id == LanguageId.SystemDefault)
            {
                // The device language counts as supported when any entry shares its two-letter
                // code; e.g. a "de-AT" device matches the "de-DE" entry and "de-AT" itself is
                // applied, while an unmatched device language gets the English entry's "en-US".
                if (SupportedLanguages.FirstOrDefault(t => t.CultureInfo != null && t.CultureInfo.TwoLetterISOLanguageName == DeviceCulture.TwoLetterISOLanguageName) != null)
                    _SetCulture(DeviceCulture);
                else
                    _SetCulture(SupportedLanguages.FirstOrDefault(t => t.Id == LanguageId.English).CultureInfo);
            }
            else
            {
                // When the chosen language matches the device language, the device culture keeps
                // its regional settings, e.g. German on a "de-AT" device applies "de-AT" rather
                // than "de-DE".
                if (DeviceCulture.TwoLetterISOLanguageName == language.CultureInfo.TwoLetterISOLanguageName)
                    _SetCulture(DeviceCulture);
                else
                    _SetCulture(language.CultureInfo);
            }
        }

        /// <summary>
        /// Requests localization update
        /// Publishes LanguageChangedEvent
        /// </summary>
        public void Invalidate()
        {
            EventAggr.GetEvent<LanguageChangedEvent>().Publish();
            // A null property name signals that every property changed, which includes the indexer
            // bound by LocalizeExtension.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(null));
        }

        private void _SetCulture(CultureInfo culture)
        {
            // Both cultures are set before Invalidate so that handlers already read the new
            // culture.
            Thread.CurrentThread.CurrentUICulture = culture;
            CALLARELResource.Culture = culture;
            Invalidate();
        }

        /// <summary>
        /// Indexer
        /// </summary>
        public string this[string text] => GetText(text);
    }
}
