// Stand-in for Syncfusion.SfListView.XForms: the list view's enumerations.
namespace Syncfusion.ListView.XForms
{
    public enum SelectionMode
    {
        None,
        Single,
        SingleDeselect,
        Multiple
    }

    public enum TouchGesture
    {
        SingleTap
    }

    public enum AutoFitMode
    {
        DynamicHeight,
        Height
    }

    public enum DragStartMode
    {
        None,
        OnDragIndicator
    }

    public enum DragAction
    {
        Start,
        Dragging,
        Drop
    }

    public enum ScrollToPosition
    {
        Start,
        Center
    }

    public enum ItemType
    {
        Record,
        GroupHeader
    }
}
