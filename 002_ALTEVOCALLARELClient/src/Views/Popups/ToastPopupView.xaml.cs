/*
 * Shows a short-lived toast popup and removes it on a timer. The constructor stores the config,
 * works out the icon and colours from its ToastType, then binds the page to itself so the XAML
 * reads those properties. Show pushes the popup and schedules its removal after FadeOutDuration
 * without awaiting that removal, so callers resume as soon as the popup is on screen.
 */
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Models.Dialogs;
using ALTEVO.CALLAREL.Client.Styles;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ToastPopupView : Rg.Plugins.Popup.Pages.PopupPage
    {
        public ToastPopupView(ToastConfig toastConfig)
        {
            ToastParams = toastConfig;
            // These are plain auto-properties with no change notification, so they must hold their
            // final values before BindingContext is set below, or the view would bind to empty
            // values.
            _SetProperties();
            InitializeComponent();

            BindingContext = this;
        }

        /// <summary>
        /// Returning true swallows the back button, so the toast can only leave through the timed
        /// removal in Show.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            //NOTE: Prevents going back without setting result
            return true;
        }

        #region Properties

        public ToastConfig ToastParams { get; set; }

        public string ToastIcon { get; set; }

        public Color ToastStartColor { get; set; }

        public Color ToastEndColor { get; set; }

        public Color ToastTextColor { get; set; }

        #endregion Properties

        private void _SetProperties()
        {
            // This resource-based text colour applies to every type except Custom, which
            // overwrites it with the config's own colour.
            ToastTextColor = StyleHelper.TryGetResourceValue("ToastMessageTextColor", Color.Black);


            switch (ToastParams.ToastType)
            {
                case ToastType.Error:
                    ToastIcon = "\U0000E99A"; //https://material.io/icons/#error_outline => report_gmailerrorred
                    ToastStartColor = StyleHelper.TryGetResourceValue("ToastErrorStartColor", Color.Transparent);
                    ToastEndColor = StyleHelper.TryGetResourceValue("ToastErrorEndColor", Color.Transparent);
                    break;

                case ToastType.Warning:
                    ToastIcon = "\U0000E8B2"; //https://material.io/icons/#warning_amber => report_problem
                    ToastStartColor = StyleHelper.TryGetResourceValue("ToastWarningStartColor", Color.Transparent);
                    ToastEndColor = StyleHelper.TryGetResourceValue("ToastWarningEndColor", Color.Transparent);
                    break;

                case ToastType.Success:
                    ToastIcon = "\U0000E876"; //https://material.io/icons/#done
                    ToastStartColor = StyleHelper.TryGetResourceValue("ToastSuccessStartColor", Color.Transparent);
                    ToastEndColor = StyleHelper.TryGetResourceValue("ToastSuccessEndColor", Color.Transparent);
                    break;

                // Covers Info and any other unlisted ToastType value; where it sits among the
                // cases does not change matching.
                default:
                    ToastIcon = "\U0000E88F"; //https://material.io/icons/#info_outline => info_
                    ToastStartColor = StyleHelper.TryGetResourceValue("ToastInfoStartColor", Color.Transparent);
                    ToastEndColor = StyleHelper.TryGetResourceValue("ToastInfoEndColor", Color.Transparent);
                    break;
                // Uses the same config colour for both ends, so the background has no gradient.
                case ToastType.Custom:
                    ToastStartColor = ToastParams.BackgroundColor;
                    ToastEndColor = ToastParams.BackgroundColor;
                    ToastIcon = ToastParams.Icon;
                    ToastTextColor = ToastParams.TextColor;
                    break;
            }
        }

        public static async Task Show(ToastConfig toastConfig)
        {
            var toast = new ToastPopupView(toastConfig);
            await PopupNavigation.Instance.PushAsync(toast);


            // This task is not awaited, so Show returns right after the push while removal runs
            // later on a continuation.
            Task.Delay(toastConfig.FadeOutDuration).ContinueWith(async (_) =>
            {
                await PopupNavigation.Instance.RemovePageAsync(toast);
            });
        }
    }
}
