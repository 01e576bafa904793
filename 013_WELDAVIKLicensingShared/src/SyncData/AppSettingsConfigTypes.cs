namespace WELDAVIK.Licensing.Shared.SyncData
{
    /// <summary>
    /// Available parameter config types supported by Platform
    /// </summary>
    public enum AppSettingsConfigTypes
    {
        /// <summary>
        /// Value only can support true or false texts as string
        /// </summary>
        Bool = 0,
        /// <summary>
        /// Value only can be an int number
        /// </summary>
        Int = 1,
        /// <summary>
        /// Accepted all kind of string values
        /// </summary>
        String = 2,
        /// <summary>
        /// A DropDown list of Values which only on of them can be selected
        /// </summary>
        SelectList = 3,
        /// <summary>
        /// A DropDown list of Values which you can select multiple values
        /// </summary>
        CheckList = 4
    }
}
