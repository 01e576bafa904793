// Stand-in for Syncfusion.SfBusyIndicator.XForms: SfBusyIndicator shows its title while IsBusy is set.
using Xamarin.Forms;

namespace Syncfusion.SfBusyIndicator.XForms
{
    public enum TitlePlacement
    {
        Top,
        Bottom
    }

    public class SfBusyIndicator : ContentView
    {
        public static readonly BindableProperty IsBusyProperty =
            BindableProperty.Create(nameof(IsBusy), typeof(bool), typeof(SfBusyIndicator), false);

        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(SfBusyIndicator));

        public SfBusyIndicator()
        {
            var titleLabel = new Label();
            titleLabel.SetBinding(Label.TextProperty, new Binding(nameof(Title), source: this));
            titleLabel.SetBinding(IsVisibleProperty, new Binding(nameof(IsBusy), source: this));
            Content = titleLabel;
        }

        public bool IsBusy
        {
            get => (bool)GetValue(IsBusyProperty);
            set => SetValue(IsBusyProperty, value);
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public TitlePlacement TitlePlacement { get; set; }

        /// <summary>
        /// Ignored in this stub, which draws no busy animation, unlike Syncfusion's
        /// SfBusyIndicator, which sizes its animation by these.
        /// </summary>
        public double ViewBoxHeight { get; set; }

        public double ViewBoxWidth { get; set; }
    }
}
