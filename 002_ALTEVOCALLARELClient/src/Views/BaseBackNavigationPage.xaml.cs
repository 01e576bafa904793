/*
 * Base page that opts in to overriding the soft back button and takes its background from the
 * AppBackgroundColor dynamic resource.
 */
using System;
using ALTEVO.CALLAREL.Client.Views.Interface;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Views
{
    public class BaseBackNavigationPage : ContentPage, ISoftBackButtonHandlePage
    {
        public BaseBackNavigationPage()
        {
            NeedOverrideSoftBackButton = true;
            this.SetDynamicResource(BackgroundColorProperty, "AppBackgroundColor");
            // The default custom back action falls back to OnBackButtonPressed, and callers may
            // replace it through the setter.
            CustomBackButtonAction = () => OnBackButtonPressed();
        }

        public Action CustomBackButtonAction { get; set; }

        public bool NeedOverrideSoftBackButton { get; }
    }
}
