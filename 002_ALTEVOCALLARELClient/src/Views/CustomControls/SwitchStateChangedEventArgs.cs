/*
 * Event data carrying a switch's old and new nullable state and whether it is animating.
 */
using System;

namespace ALTEVO.CALLAREL.Client.Views.CustomControls
{
    public class SwitchStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Setters are internal, so only code in this assembly fills these values.
        /// </summary>
        public bool? NewValue { get; internal set; }
        public bool? OldValue { get; internal set; }
        public bool IsAnimating { get; internal set; }
    }
}
