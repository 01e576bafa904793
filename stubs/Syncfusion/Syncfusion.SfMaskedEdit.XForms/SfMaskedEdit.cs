// Stand-in for Syncfusion.SfMaskedEdit.XForms: SfMaskedEdit is an entry whose value is its text; HasError tells
// whether the text fills the mask ('0' a digit, '9' a digit or a space, any other character itself).
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Syncfusion.XForms.MaskedEdit
{
    public enum ValidationMode
    {
        KeyPress
    }

    public class ValueChangedEventArgs : EventArgs
    {
        public ValueChangedEventArgs(object value)
        {
            Value = value;
        }

        public object Value { get; }
    }

    public class SfMaskedEdit : ContentView
    {
        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create(nameof(Value), typeof(object), typeof(SfMaskedEdit), null, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfMaskedEdit)b).OnValueChanged(n));

        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(SfMaskedEdit), Color.Default,
                propertyChanged: (b, o, n) => ((SfMaskedEdit)b)._entry.TextColor = (Color)n);

        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(SfMaskedEdit), Color.Default);

        public static readonly BindableProperty CultureProperty =
            BindableProperty.Create(nameof(Culture), typeof(CultureInfo), typeof(SfMaskedEdit), CultureInfo.CurrentCulture);

        private readonly Entry _entry = new Entry();

        public SfMaskedEdit()
        {
            _entry.TextChanged += (s, e) => Value = e.NewTextValue;
            Content = _entry;
        }

        public event EventHandler<ValueChangedEventArgs> ValueChanged;

        public object Value
        {
            get => GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        public CultureInfo Culture
        {
            get => (CultureInfo)GetValue(CultureProperty);
            set => SetValue(CultureProperty, value);
        }

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        public string Mask { get; set; }

        public bool HasError { get; private set; }

        public ValidationMode ValidationMode { get; set; }

        public ClearButtonVisibility ClearButtonVisibility { get; set; }

        public Color ErrorBorderColor { get; set; }

        /// <summary>
        /// FontSize is never passed to the entry here, so the text size does not change, unlike
        /// Syncfusion's masked edit.
        /// </summary>
        public double FontSize { get; set; }

        public bool SelectAllOnFocus { get; set; }

        private void OnValueChanged(object value)
        {
            string text = value as string ?? string.Empty;
            _entry.Text = text;
            HasError = !FillsMask(text);
            ValueChanged?.Invoke(this, new ValueChangedEventArgs(value));
        }

        private bool FillsMask(string text)
        {
            if (string.IsNullOrEmpty(Mask))
            {
                return true;
            }
            if (text.Length != Mask.Length)
            {
                return false;
            }
            for (int i = 0; i < Mask.Length; i++)
            {
                // Any mask character other than '0' and '9' must match literally in this stub,
                // unlike Syncfusion's masked edit, where characters such as 'L' and 'A' also stand
                // for classes of input.
                bool fits = Mask[i] == '0' ? char.IsDigit(text[i])
                    : Mask[i] == '9' ? char.IsDigit(text[i]) || text[i] == ' '
                    : text[i] == Mask[i];
                if (!fits)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
