/*
 * Pairs a language id with a CultureInfo, a display name and optionally a resource type. The first
 * constructor accepts a missing culture code and leaves CultureInfo null, as the localizer does
 * for its automatic entry; the second requires both a culture code and a resource type. When no
 * native name is given, it is derived from the culture.
 */
using ALTEVO.CALLAREL.Client.Extensions;

using System;
using System.Globalization;

namespace ALTEVO.CALLAREL.Client.Localization
{
    /// <summary>
    /// Wraps CultureInfo with additional info
    /// </summary>
    public class Language
    {
        /// <summary>
        /// Language Id
        /// </summary>
        public LanguageId Id { get; private set; }
        /// <summary>
        /// Native language name
        /// </summary>
        public string NativeName { get; private set; }
        /// <summary>
        /// CultureInfo
        /// </summary>
        public CultureInfo CultureInfo { get; private set; }
        /// <summary>
        /// Type of resource file
        /// </summary>
        public Type ResourceType { get; private set; }

        /// <summary>
        /// Ctor
        /// </summary>
        public Language(LanguageId languageId, string cultureInfoCode, string nativeName = null)
        {
            Id = languageId;
            // Without a culture code, NativeName is exactly the value passed in, which may be
            // null.
            if (!string.IsNullOrEmpty(cultureInfoCode))
                CultureInfo = new CultureInfo(cultureInfoCode);

            if (string.IsNullOrEmpty(nativeName) && CultureInfo != null)
                NativeName = GetTitleCaseNativeLanguage(CultureInfo);
            else
                NativeName = nativeName;
        }

        /// <summary>
        /// Ctor
        /// </summary>
        public Language(LanguageId languageId, string cultureInfoCode, Type resourceType, string nativeName = null)
        {
            // Checked before anything else, so a null resource type throws even when the culture
            // code is also missing.
            ResourceType = resourceType ?? throw new ArgumentNullException(nameof(resourceType));

            Id = languageId;
            if (string.IsNullOrEmpty(cultureInfoCode))
                throw new ArgumentNullException(nameof(cultureInfoCode));

            CultureInfo = new CultureInfo(cultureInfoCode);

            if (string.IsNullOrEmpty(nativeName))
                NativeName = GetTitleCaseNativeLanguage(CultureInfo);
            else
                NativeName = nativeName;
        }

        private static string GetTitleCaseNativeLanguage(CultureInfo cultureInfo)
        {
            // A specific culture such as "de-DE" takes its native name from the neutral parent
            // "de", so the name shows the language without the region.
            var language = cultureInfo.IsNeutralCulture ? cultureInfo.NativeName : cultureInfo.Parent.NativeName;
            return language.ToTitleCase();
        }
    }
}
