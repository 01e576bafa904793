// Stand-in for Xamarin.CommunityToolkit views: an Expander (a header that toggles the content made
// from ContentTemplate when tapped) and a RadioButtonGroupView (one checked radio button among its
// children, reported as SelectedItem); both are plain Xamarin.Forms layouts.
using System;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.UI.Views")]
[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.Converters")]

namespace Xamarin.CommunityToolkit.UI.Views
{
    [ContentProperty(nameof(Header))]
    public class Expander : StackLayout
    {
        public static readonly BindableProperty HeaderProperty =
            BindableProperty.Create(nameof(Header), typeof(View), typeof(Expander), propertyChanged: (b, o, n) => ((Expander)b).OnHeaderChanged((View)o, (View)n));

        public static readonly BindableProperty ContentTemplateProperty =
            BindableProperty.Create(nameof(ContentTemplate), typeof(DataTemplate), typeof(Expander), propertyChanged: (b, o, n) => ((Expander)b).OnContentTemplateChanged());

        public static readonly BindableProperty IsExpandedProperty =
            BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(Expander), false, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((Expander)b).UpdateContent());

        /// <summary>
        /// AnimationLength and AnimationEasing are stored but never read in this stub, so the
        /// content appears and disappears at once, whereas the toolkit's Expander uses them to
        /// animate expanding and collapsing.
        /// </summary>
        public static readonly BindableProperty AnimationLengthProperty =
            BindableProperty.Create(nameof(AnimationLength), typeof(uint), typeof(Expander), 250u);

        public static readonly BindableProperty AnimationEasingProperty =
            BindableProperty.Create(nameof(AnimationEasing), typeof(Easing), typeof(Expander));

        private readonly TapGestureRecognizer _tap = new TapGestureRecognizer();
        private View _content;

        public Expander()
        {
            Spacing = 0;
            _tap.Tapped += (sender, e) => IsExpanded = !IsExpanded;
        }

        public View Header { get => (View)GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }

        public DataTemplate ContentTemplate { get => (DataTemplate)GetValue(ContentTemplateProperty); set => SetValue(ContentTemplateProperty, value); }

        public bool IsExpanded { get => (bool)GetValue(IsExpandedProperty); set => SetValue(IsExpandedProperty, value); }

        public uint AnimationLength { get => (uint)GetValue(AnimationLengthProperty); set => SetValue(AnimationLengthProperty, value); }

        public Easing AnimationEasing { get => (Easing)GetValue(AnimationEasingProperty); set => SetValue(AnimationEasingProperty, value); }

        private void OnHeaderChanged(View oldHeader, View newHeader)
        {
            if (oldHeader != null)
            {
                oldHeader.GestureRecognizers.Remove(_tap);
                Children.Remove(oldHeader);
            }

            if (newHeader != null)
            {
                newHeader.GestureRecognizers.Add(_tap);
                Children.Insert(0, newHeader);
            }
        }

        private void OnContentTemplateChanged()
        {
            if (_content != null)
            {
                Children.Remove(_content);
                _content = null;
            }

            UpdateContent();
        }

        private void UpdateContent()
        {
            if (IsExpanded && _content == null && ContentTemplate != null)
            {
                _content = (View)ContentTemplate.CreateContent();
                Children.Add(_content);
            }

            if (_content != null)
            {
                _content.IsVisible = IsExpanded;
            }
        }
    }

    public class RadioButtonGroupView : StackLayout
    {
        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(RadioButtonGroupView), null, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((RadioButtonGroupView)b).Check(n));

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }

        protected override void OnChildAdded(Element child)
        {
            base.OnChildAdded(child);
            if (child is RadioButton radioButton)
            {
                radioButton.CheckedChanged += OnCheckedChanged;
            }
        }

        private void OnCheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            if (!e.Value)
            {
                return;
            }

            var radioButton = (RadioButton)sender;
            foreach (var other in Children.OfType<RadioButton>().Where(r => r != radioButton))
            {
                other.IsChecked = false;
            }

            var previous = SelectedItem;
            SelectedItem = radioButton.Value ?? radioButton.Content;
            // The selection event arguments of Xamarin.Forms can only be made through their non-public constructor.
            var args = (SelectionChangedEventArgs)typeof(SelectionChangedEventArgs)
                .GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(object), typeof(object) }, null)
                .Invoke(new[] { previous, SelectedItem });
            SelectionChanged?.Invoke(this, args);
        }

        private void Check(object item)
        {
            var radioButton = Children.OfType<RadioButton>().FirstOrDefault(r => Equals(r.Value ?? r.Content, item));
            if (radioButton != null)
            {
                radioButton.IsChecked = true;
            }
        }
    }
}

namespace Xamarin.CommunityToolkit.Converters
{
    public class InvertedBoolConverter : IValueConverter
    {
        /// <summary>
        /// A value that is not a bool fails the cast here with InvalidCastException, whereas the
        /// toolkit's converter throws ArgumentException.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) => !(bool)value;

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) => !(bool)value;
    }
}
