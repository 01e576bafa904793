/*
 * Kinds of checklist item value, each with a Description key. Boolean is 0 and the default, then
 * List is 1, Numeric 2 and Text 3.
 */
using System.ComponentModel;

namespace WELDAVIK.DataModel.Old.V2_35.Enums.Confirmation
{
    public enum IndmChecklistItemType
    {
        [Description("IndmChecklistItemType_Boolean")]
        Boolean,
        [Description("IndmChecklistItemType_List")]
        List,
        [Description("IndmChecklistItemType_Numeric")]
        Numeric,
        [Description("IndmChecklistItemType_Text")]
        Text
    }
}
