/*
 * Wraps a platform-specific time entry that can hold no value, choosing it once at construction
 * from the runtime platform. The inner control's BindingContext is this wrapper, so its culture,
 * enabled state and time bind by path to the wrapper's own properties, with the time bound both
 * ways. When the inner control reports a change, the wrapper raises its own event and then runs
 * the bound command. On platforms other than UWP, Android and iOS, no inner control is created and
 * Content stays unset.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Windows.Input;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using NullableTime = System.TimeSpan?;

namespace ALTEVO.CALLAREL.Client.Views.CustomControls
{
    /// <summary>
    /// Time picker that allows null entries
    /// </summary>
    public class NullTimePicker : ContentView
    {
        public NullTimePicker()
        {
            switch (Device.RuntimePlatform)
            {
                case Device.UWP :
                    var textTimePicker = new TextTimePicker
                    {
                        BindingContext = this
                    };
                    textTimePicker.SetBinding(TextTimePicker.CultureProperty, "Culture");
                    textTimePicker.SetBinding(TextTimePicker.IsEnabledProperty, "IsEnabled");
                    // TwoWay lets edits in the inner control write back into NullableTime, and
                    // from there to whatever the page binds to it.
                    textTimePicker.SetBinding(TextTimePicker.NullableTimeProperty, "NullableTime", BindingMode.TwoWay);

                    // Each platform branch subscribes the same relay handler, so consumers see one
                    // change signal whatever control is shown.
                    textTimePicker.ValueChanged += TextTimePicker_ValueChanged;
                    Content = textTimePicker;
                    break;
                case Device.Android:
                    var androidPicker = new NullTimePickerAndroid { BindingContext = this, HorizontalOptions = LayoutOptions.FillAndExpand };
                    androidPicker.SetBinding(NullTimePickerAndroid.CultureProperty, "Culture");
                    androidPicker.SetBinding(NullTimePickerAndroid.IsEnabledProperty, "IsEnabled");
                    androidPicker.SetBinding(NullTimePickerAndroid.NullableTimeProperty, "NullableTime", BindingMode.TwoWay);
                    androidPicker.ValueChanged += TextTimePicker_ValueChanged;
                    Content = androidPicker;
                    break;
                case Device.iOS :
                    var iosPicker = new NullTimePickeriOS { BindingContext = this, HorizontalOptions = LayoutOptions.FillAndExpand };
                    iosPicker.SetBinding(NullTimePickeriOS.CultureProperty, "Culture");
                    iosPicker.SetBinding(NullTimePickeriOS.IsEnabledProperty, "IsEnabled");
                    iosPicker.SetBinding(NullTimePickeriOS.NullableTimeProperty, "NullableTime", BindingMode.TwoWay);
                    iosPicker.ValueChanged += TextTimePicker_ValueChanged;
                    Content = iosPicker;
                    break;
            }
        }

        void TextTimePicker_ValueChanged(object sender, EventArgs e)
        {
            // The sender is replaced by this wrapper, so handlers never receive the inner control.
            ValueChanged?.Invoke(this, new EventArgs());
            // The command runs after the event, with a null parameter. It is skipped when unset or
            // when CanExecute returns false.
            if (OnValueChangedCommand != null && OnValueChangedCommand.CanExecute(null))
            {
                OnValueChangedCommand.Execute(null);
            }
        }
        public event EventHandler<EventArgs> ValueChanged;

        /// <summary>
        /// Invariant culture is the default until a binding or setter supplies another.
        /// </summary>
        public static readonly BindableProperty CultureProperty = BindableProperty.Create("Culture", typeof(CultureInfo), typeof(NullTimePicker), CultureInfo.InvariantCulture, BindingMode.OneWay);
        public CultureInfo Culture
        {
            get { return (CultureInfo)GetValue(CultureProperty); }
            set { SetValue(CultureProperty, value); }
        }

        /// <summary>
        /// Null is the default and means no time is chosen. The default TwoWay mode makes bindings
        /// write back even when XAML states no mode.
        /// </summary>
        public static readonly BindableProperty NullableTimeProperty = BindableProperty.Create("NullableTime", typeof(NullableTime), typeof(NullTimePicker), null, BindingMode.TwoWay);
        public NullableTime NullableTime
        {
            get { return (NullableTime)GetValue(NullableTimeProperty); }
            set { SetValue(NullableTimeProperty, value); }
        }
        public static BindableProperty OnValueChangedCommandProperty = BindableProperty.Create(nameof(OnValueChangedCommand), typeof(ICommand), typeof(NullTimePicker), null, BindingMode.OneWay);
        public ICommand OnValueChangedCommand
        {
            get => (ICommand)GetValue(OnValueChangedCommandProperty);
            set => SetValue(OnValueChangedCommandProperty, value);
        }
    }
}
