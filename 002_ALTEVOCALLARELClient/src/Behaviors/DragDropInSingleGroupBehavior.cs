using Syncfusion.ListView.XForms;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Behaviors
{
    /// <summary>
    /// Marks a grouped list whose items are reordered by dragging within their own group; the list's
    /// ItemDragging command moves the item inside its group.
    /// </summary>
    public class DragDropInSingleGroupBehavior : Behavior<SfListView>
    {
    }
}
