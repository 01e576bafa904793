// Stand-in for Syncfusion.SfNumericTextBox.XForms: SfNumericTextBox is an entry for a number. Typed text is parsed
// in Culture as a double or a decimal (ParserMode), kept within Minimum and Maximum and rounded to
// MaximumNumberDecimalDigits; the value is shown with FormatString.
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Syncfusion.SfNumericTextBox.XForms
{
    public enum Parsers
    {
        Double,
        Decimal
    }

    public class SfNumericTextBox : ContentView
    {
        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create(nameof(Value), typeof(object), typeof(SfNumericTextBox), null, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfNumericTextBox)b).OnValueChanged());

        public static readonly BindableProperty AllowNullProperty =
            BindableProperty.Create(nameof(AllowNull), typeof(bool), typeof(SfNumericTextBox), false);

        public static readonly BindableProperty CultureProperty =
            BindableProperty.Create(nameof(Culture), typeof(CultureInfo), typeof(SfNumericTextBox), CultureInfo.CurrentCulture,
                propertyChanged: (b, o, n) => ((SfNumericTextBox)b).ShowValue());

        public static readonly BindableProperty FormatStringProperty =
            BindableProperty.Create(nameof(FormatString), typeof(string), typeof(SfNumericTextBox),
                propertyChanged: (b, o, n) => ((SfNumericTextBox)b).ShowValue());

        public static readonly BindableProperty MaximumNumberDecimalDigitsProperty =
            BindableProperty.Create(nameof(MaximumNumberDecimalDigits), typeof(int), typeof(SfNumericTextBox), 2);

        public static readonly BindableProperty MaximumProperty =
            BindableProperty.Create(nameof(Maximum), typeof(double), typeof(SfNumericTextBox), double.MaxValue);

        public static readonly BindableProperty MinimumProperty =
            BindableProperty.Create(nameof(Minimum), typeof(double), typeof(SfNumericTextBox), double.MinValue);

        public static readonly BindableProperty ParserModeProperty =
            BindableProperty.Create(nameof(ParserMode), typeof(Parsers), typeof(SfNumericTextBox), Parsers.Double);

        /// <summary>
        /// Nothing in this stub reads SelectAllOnFocus, so focusing the entry does not select its
        /// text, unlike Syncfusion's numeric text box.
        /// </summary>
        public static readonly BindableProperty SelectAllOnFocusProperty =
            BindableProperty.Create(nameof(SelectAllOnFocus), typeof(bool), typeof(SfNumericTextBox), false);

        public static readonly BindableProperty FontSizeProperty =
            BindableProperty.Create(nameof(FontSize), typeof(double), typeof(SfNumericTextBox), 14d,
                propertyChanged: (b, o, n) => ((SfNumericTextBox)b)._entry.FontSize = (double)n);

        public static readonly BindableProperty TextAlignmentProperty =
            BindableProperty.Create(nameof(TextAlignment), typeof(TextAlignment), typeof(SfNumericTextBox), TextAlignment.Start,
                propertyChanged: (b, o, n) => ((SfNumericTextBox)b)._entry.HorizontalTextAlignment = (TextAlignment)n);

        public static readonly BindableProperty WatermarkProperty =
            BindableProperty.Create(nameof(Watermark), typeof(string), typeof(SfNumericTextBox),
                propertyChanged: (b, o, n) => ((SfNumericTextBox)b)._entry.Placeholder = (string)n);

        private readonly Entry _entry = new Entry { Keyboard = Keyboard.Numeric };
        private bool _isCommitting;

        public SfNumericTextBox()
        {
            _entry.TextChanged += (s, e) => CommitText(false);
            _entry.Unfocused += (s, e) => CommitText(true);
            _entry.Completed += (s, e) => CommitText(true);
            Content = _entry;
        }

        public event EventHandler ValueChanged;

        public object Value
        {
            get => GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public bool AllowNull
        {
            get => (bool)GetValue(AllowNullProperty);
            set => SetValue(AllowNullProperty, value);
        }

        public CultureInfo Culture
        {
            get => (CultureInfo)GetValue(CultureProperty);
            set => SetValue(CultureProperty, value);
        }

        public string FormatString
        {
            get => (string)GetValue(FormatStringProperty);
            set => SetValue(FormatStringProperty, value);
        }

        public int MaximumNumberDecimalDigits
        {
            get => (int)GetValue(MaximumNumberDecimalDigitsProperty);
            set => SetValue(MaximumNumberDecimalDigitsProperty, value);
        }

        public double Maximum
        {
            get => (double)GetValue(MaximumProperty);
            set => SetValue(MaximumProperty, value);
        }

        public double Minimum
        {
            get => (double)GetValue(MinimumProperty);
            set => SetValue(MinimumProperty, value);
        }

        public Parsers ParserMode
        {
            get => (Parsers)GetValue(ParserModeProperty);
            set => SetValue(ParserModeProperty, value);
        }

        public bool SelectAllOnFocus
        {
            get => (bool)GetValue(SelectAllOnFocusProperty);
            set => SetValue(SelectAllOnFocusProperty, value);
        }

        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }

        public TextAlignment TextAlignment
        {
            get => (TextAlignment)GetValue(TextAlignmentProperty);
            set => SetValue(TextAlignmentProperty, value);
        }

        public string Watermark
        {
            get => (string)GetValue(WatermarkProperty);
            set => SetValue(WatermarkProperty, value);
        }

        private void CommitText(bool showValue)
        {
            double? number = null;
            if (!string.IsNullOrWhiteSpace(_entry.Text))
            {
                if (!double.TryParse(_entry.Text, NumberStyles.Number, Culture ?? CultureInfo.CurrentCulture, out double parsed))
                {
                    return;
                }
                number = parsed;
            }
            else if (!AllowNull)
            {
                number = 0;
            }

            if (number != null)
            {
                number = Math.Round(Math.Min(Maximum, Math.Max(Minimum, number.Value)), MaximumNumberDecimalDigits);
            }
            _isCommitting = !showValue;
            Value = number == null ? null : ParserMode == Parsers.Decimal ? (object)(decimal)number.Value : number.Value;
            _isCommitting = false;
            if (showValue)
            {
                ShowValue();
            }
        }

        private void OnValueChanged()
        {
            if (!_isCommitting)
            {
                ShowValue();
            }
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        private void ShowValue()
        {
            _entry.Text = Value is IFormattable number
                ? number.ToString(FormatString, Culture ?? CultureInfo.CurrentCulture)
                : Value?.ToString();
        }
    }
}
