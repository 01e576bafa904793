/*
 * Builds a row in code: a title and a detail text stacked on the left, a switch on the right, with
 * the texts and the checked state exposed as bindable properties. The switch's IsToggled is bound
 * two ways to IsChecked. A tap therefore updates IsChecked, whose change handler rewrites the
 * detail text and then raises StateChanged with the old and new values. Setting either detail text
 * reruns the same text choice, so the label follows the current state whichever property changed
 * last.
 */
using System;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Views.CustomControls
{
    /// <summary>
    /// A switch with a title and a detail text that reads DetailChecked or DetailUnchecked by its state.
    /// </summary>
    public class LabeledSwitch : ContentView
    {
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(LabeledSwitch));

        public static readonly BindableProperty DetailCheckedProperty =
            BindableProperty.Create(nameof(DetailChecked), typeof(string), typeof(LabeledSwitch), propertyChanged: OnDetailChanged);

        public static readonly BindableProperty DetailUncheckedProperty =
            BindableProperty.Create(nameof(DetailUnchecked), typeof(string), typeof(LabeledSwitch), propertyChanged: OnDetailChanged);

        /// <summary>
        /// Defaults to false. TwoWay is this property's default binding mode, so an outside binding
        /// set without a mode also receives the switch's taps.
        /// </summary>
        public static readonly BindableProperty IsCheckedProperty =
            BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(LabeledSwitch), false, BindingMode.TwoWay, propertyChanged: OnIsCheckedChanged);

        /// <summary>
        /// Kept as a field because the static change handlers set its text directly. The title
        /// label needs no field because its text is bound.
        /// </summary>
        private readonly Label _detailLabel;

        public LabeledSwitch()
        {
            var titleLabel = new Label();
            titleLabel.SetBinding(Label.TextProperty, new Binding(nameof(Title), source: this));
            _detailLabel = new Label { FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)) };
            // A dynamic resource, so the colour follows SecondaryTextColor if that resource is
            // replaced at run time.
            _detailLabel.SetDynamicResource(Label.TextColorProperty, "SecondaryTextColor");
            var toggle = new Switch { VerticalOptions = LayoutOptions.Center };
            toggle.SetBinding(Switch.IsToggledProperty, new Binding(nameof(IsChecked), BindingMode.TwoWay, source: this));

            // Column 0 takes all remaining width for the texts, and column 1 is only as wide as
            // the switch.
            var grid = new Grid { ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star }, new ColumnDefinition { Width = GridLength.Auto } } };
            grid.Children.Add(new StackLayout { Spacing = 2, Children = { titleLabel, _detailLabel } }, 0, 0);
            grid.Children.Add(toggle, 1, 0);
            Content = grid;
        }

        /// <summary>
        /// Raised by OnIsCheckedChanged on each actual change of IsChecked, whether it comes from
        /// code, a binding or a tap.
        /// </summary>
        public event EventHandler<SwitchStateChangedEventArgs> StateChanged;

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public string DetailChecked
        {
            get => (string)GetValue(DetailCheckedProperty);
            set => SetValue(DetailCheckedProperty, value);
        }

        public string DetailUnchecked
        {
            get => (string)GetValue(DetailUncheckedProperty);
            set => SetValue(DetailUncheckedProperty, value);
        }

        public bool IsChecked
        {
            get => (bool)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }

        /// <summary>
        /// Shared by both detail properties and by OnIsCheckedChanged. It ignores its old and new
        /// arguments and rereads IsChecked and both texts, so the result is the same whichever
        /// property triggered it.
        /// </summary>
        private static void OnDetailChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var labeledSwitch = (LabeledSwitch)bindable;
            labeledSwitch._detailLabel.Text = labeledSwitch.IsChecked ? labeledSwitch.DetailChecked : labeledSwitch.DetailUnchecked;
        }

        private static void OnIsCheckedChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The detail text is updated before the event, so StateChanged handlers already see
            // the text for the new state.
            OnDetailChanged(bindable, oldValue, newValue);
            ((LabeledSwitch)bindable).StateChanged?.Invoke(bindable, new SwitchStateChangedEventArgs { OldValue = (bool)oldValue, NewValue = (bool)newValue });
        }
    }
}
