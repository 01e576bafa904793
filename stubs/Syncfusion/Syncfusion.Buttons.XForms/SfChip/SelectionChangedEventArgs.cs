// Stand-in for Syncfusion.Buttons.XForms: the chip group's selection change arguments.
using System;

namespace Syncfusion.Buttons.XForms.SfChip
{
    public class SelectionChangedEventArgs : EventArgs
    {
    }
}
