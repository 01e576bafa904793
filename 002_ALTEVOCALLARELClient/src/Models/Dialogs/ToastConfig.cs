/*
 * Settings for a toast notification: the constructor takes the message and ToastType and sets
 * FadeOutDuration to the 2000 default, while the icon and colors are left for callers to set.
 */
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Models.Dialogs
{
    public class ToastConfig
    {
        #region Public Static Properties

        public static int DefaultFadeOutDuration => 2000;

        #endregion Public Static Properties

        #region Public Properties
        public string Message { get; set; }

        public string Icon { get; set; }

        public Color TextColor { get; set; }

        public Color BackgroundColor { get; set; }

        public ToastType ToastType { get; set; }

        public int FadeOutDuration { get; set; }
        #endregion Public Properties

        #region Public Methods
        public ToastConfig(string message, ToastType toastType)
        {
            Message = message;
            ToastType = toastType;
            FadeOutDuration = DefaultFadeOutDuration;
        }

        /// <summary>
        /// Returns the same instance so calls can be chained; passing null, or nothing, restores
        /// DefaultFadeOutDuration.
        /// </summary>
        public ToastConfig WithFadeOutDuration(int? duration = null)
        {
            FadeOutDuration = duration ?? DefaultFadeOutDuration;

            return this;
        }

        #endregion Public Methods
    }
}
