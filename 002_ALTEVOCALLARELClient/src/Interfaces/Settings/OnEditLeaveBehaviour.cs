/*
 * Choices on leaving an edit: ignore changes, notify, or save automatically. IgnoreChanges is 0,
 * the default.
 */
using System.ComponentModel;

namespace ALTEVO.CALLAREL.Client.Interfaces.Settings
{
    public enum OnEditLeaveBehaviour
    {
        [Description("OnEditLeaveBehaviour_IgnoreChanges")]
        IgnoreChanges,

        [Description("OnEditLeaveBehaviour_Notify")]
        Notify,

        [Description("OnEditLeaveBehaviour_AutoSave")]
        AutoSave
    }
}
