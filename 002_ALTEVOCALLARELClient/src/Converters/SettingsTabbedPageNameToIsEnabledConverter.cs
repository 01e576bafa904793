namespace ALTEVO.CALLAREL.Client.Converters
{
    /// <summary>
    /// A tabbed page's setting, named by the parameter, can be changed unless the server forbids the user to edit it:
    /// the same rule as for any setting.
    /// </summary>
    public class SettingsTabbedPageNameToIsEnabledConverter : SettingsPropertyNameToIsEnabledConverter
    {
    }
}
