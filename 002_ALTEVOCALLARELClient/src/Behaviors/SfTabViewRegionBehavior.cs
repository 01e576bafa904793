/*
 * Makes a CustomTabView drive a Prism region. Whenever its SelectedIndex changes, the region
 * navigates to a relative URI named after the type of the selected tab's content. The region comes
 * in through the constructor, and the handler is added and removed together with the behavior.
 */
using ALTEVO.CALLAREL.Client.Views.CustomControls;
using Prism.Regions;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Behaviors
{
    /// <summary>
    /// Navigates the tab view's region to the view of the selected tab, so its view model gets the region's context.
    /// </summary>
    public class SfTabViewRegionBehavior : Behavior<CustomTabView>
    {
        private readonly IRegion _region;

        public SfTabViewRegionBehavior(IRegion region)
        {
            _region = region;
        }

        protected override void OnAttachedTo(CustomTabView bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.PropertyChanged += OnTabViewPropertyChanged;
        }

        protected override void OnDetachingFrom(CustomTabView bindable)
        {
            bindable.PropertyChanged -= OnTabViewPropertyChanged;
            base.OnDetachingFrom(bindable);
        }

        private void OnTabViewPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var tabView = (CustomTabView)sender;
            // Out-of-range indexes, such as -1 when no tab is selected, are skipped.
            if (e.PropertyName == nameof(CustomTabView.SelectedIndex) && tabView.SelectedIndex >= 0 && tabView.SelectedIndex < tabView.Items.Count)
            {
                // The target is the content's class name, so navigation finds a view only if it is
                // registered under that name.
                _region.NavigationService.RequestNavigate(new System.Uri(tabView.Items[tabView.SelectedIndex].Content.GetType().Name, System.UriKind.Relative), null);
            }
        }
    }
}
