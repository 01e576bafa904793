// Stand-in for Syncfusion.Expander.XForms: SfExpander shows its header and, while expanded, its content; a tap on
// the header expands or collapses it.
using Xamarin.Forms;

namespace Syncfusion.XForms.Expander
{
    public enum DynamicSizeMode
    {
        Both
    }

    public enum IconPosition
    {
        End
    }

    public class SfExpander : ContentView
    {
        public static readonly BindableProperty HeaderProperty =
            BindableProperty.Create(nameof(Header), typeof(View), typeof(SfExpander), propertyChanged: OnPartChanged);

        public static readonly new BindableProperty ContentProperty =
            BindableProperty.Create(nameof(Content), typeof(View), typeof(SfExpander), propertyChanged: OnPartChanged);

        public static readonly BindableProperty IsExpandedProperty =
            BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(SfExpander), false, BindingMode.TwoWay, propertyChanged: OnPartChanged);

        public static readonly BindableProperty HeaderBackgroundColorProperty =
            BindableProperty.Create(nameof(HeaderBackgroundColor), typeof(Color), typeof(SfExpander), Color.Default);

        /// <summary>
        /// Never read in this stub, which draws no expand icon, unlike Syncfusion's SfExpander,
        /// whose header shows an expand icon in this color at HeaderIconPosition.
        /// </summary>
        public static readonly BindableProperty IconColorProperty =
            BindableProperty.Create(nameof(IconColor), typeof(Color), typeof(SfExpander), Color.Default);

        private readonly ContentView _header = new ContentView();
        private readonly ContentView _content = new ContentView();

        public SfExpander()
        {
            _header.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => IsExpanded = !IsExpanded) });
            _header.SetBinding(BackgroundColorProperty, new Binding(nameof(HeaderBackgroundColor), source: this));
            base.Content = new StackLayout { Spacing = 0, Children = { _header, _content } };
        }

        public View Header
        {
            get => (View)GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        public new View Content
        {
            get => (View)GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        public bool IsExpanded
        {
            get => (bool)GetValue(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }

        public Color HeaderBackgroundColor
        {
            get => (Color)GetValue(HeaderBackgroundColorProperty);
            set => SetValue(HeaderBackgroundColorProperty, value);
        }

        public Color IconColor
        {
            get => (Color)GetValue(IconColorProperty);
            set => SetValue(IconColorProperty, value);
        }

        public DynamicSizeMode DynamicSizeMode { get; set; }

        public IconPosition HeaderIconPosition { get; set; }

        private static void OnPartChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var expander = (SfExpander)bindable;
            expander._header.Content = expander.Header;
            expander._content.Content = expander.Content;
            expander._content.IsVisible = expander.IsExpanded;
        }
    }
}
