// Stand-in for Syncfusion.Buttons.XForms: SfButton, the toggle buttons (check box, radio button) and SfSwitch.
using System;
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    public class SfButton : ButtonBase
    {
        public static readonly BindableProperty IsCheckedProperty =
            BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(SfButton), false, BindingMode.TwoWay);

        public static readonly BindableProperty PressedBackgroundColorProperty =
            BindableProperty.Create(nameof(PressedBackgroundColor), typeof(Color), typeof(SfButton), Color.Default);

        private ImageSource _imageSource;

        public bool IsCheckable { get; set; }

        public bool ShowIcon { get; set; }

        public ImageSource ImageSource
        {
            get => _imageSource;
            set
            {
                _imageSource = value;
                UpdateButton();
            }
        }

        public bool IsChecked
        {
            get => (bool)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }

        /// <summary>
        /// Stored but never applied in this stub, so a pressed button keeps its colour;
        /// Syncfusion's SfButton paints this background while pressed.
        /// </summary>
        public Color PressedBackgroundColor
        {
            get => (Color)GetValue(PressedBackgroundColorProperty);
            set => SetValue(PressedBackgroundColorProperty, value);
        }

        public TextAlignment VerticalTextAlignment { get; set; }

        protected override ImageSource DisplayImage => ShowIcon ? ImageSource : null;

        protected override void OnClicked()
        {
            if (IsCheckable)
            {
                IsChecked = !IsChecked;
            }
        }
    }

    public class ToggleButton : ButtonBase
    {
        public static readonly BindableProperty IsCheckedProperty =
            BindableProperty.Create(nameof(IsChecked), typeof(bool?), typeof(ToggleButton), false, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((ToggleButton)b).UpdateButton());

        public bool? IsChecked
        {
            get => (bool?)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }

        public bool IsThreeState { get; set; }

        protected override string DisplayText => (IsChecked == true ? "[x] " : IsChecked == null ? "[-] " : "[ ] ") + Text;

        protected override void OnClicked()
        {
            IsChecked = IsChecked != true;
        }
    }

    public class SfCheckBox : ToggleButton
    {
    }

    public class SfRadioButton : ToggleButton
    {
        protected override void OnClicked()
        {
            IsChecked = true;
            if (Parent is Layout<View> group)
            {
                foreach (SfRadioButton other in group.Children.OfType<SfRadioButton>().Where(r => r != this))
                {
                    other.IsChecked = false;
                }
            }
        }
    }

    public enum VisualType
    {
        Cupertino
    }

    public class SfSwitch : ContentView
    {
        public static readonly BindableProperty IsOnProperty =
            BindableProperty.Create(nameof(IsOn), typeof(bool?), typeof(SfSwitch), false, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfSwitch)b)._switch.IsToggled = n as bool? == true);

        private readonly Switch _switch = new Switch();

        public SfSwitch()
        {
            _switch.Toggled += (s, e) => IsOn = e.Value;
            Content = _switch;
        }

        /// <summary>
        /// In this stub, null shows the switch as off. Syncfusion's SfSwitch shows null as a
        /// distinct indeterminate state.
        /// </summary>
        public bool? IsOn
        {
            get => (bool?)GetValue(IsOnProperty);
            set => SetValue(IsOnProperty, value);
        }

        /// <summary>
        /// Never read in this stub, so the switch keeps the platform look; Syncfusion draws the
        /// Cupertino style when this is set.
        /// </summary>
        public VisualType VisualType { get; set; }
    }

    public class SwitchStateChangedEventArgs : EventArgs
    {
    }
}
