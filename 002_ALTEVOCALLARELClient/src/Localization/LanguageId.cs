namespace ALTEVO.CALLAREL.Client.Localization
{
    /// <summary>
    /// Enum pro indexy Languages.
    /// POZOR: Musí odpovídat pořadí v tabulce ConfigurationLanguage
    /// </summary>
    public enum LanguageId : int
    {
        /// <summary>
        /// Not a table row; it means follow the device language, so it must stay outside the
        /// 0-based index range.
        /// </summary>
        SystemDefault = -1,
        /// <summary>
        /// Values from 0 up are row indexes into ConfigurationLanguage, so reordering breaks the
        /// lookup.
        /// </summary>
        English = 0,
        German = 1,
        Czech = 2,
        Slovak = 3
    }
}
