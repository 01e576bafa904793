// Stand-in for Syncfusion.Core.XForms: Syncfusion.XForms.Core.CancelEventArgs.
using System;

namespace Syncfusion.XForms.Core
{
    public class CancelEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
    }
}
