/*
 * Wraps a numeric text input as a bindable Xamarin.Forms view whose Value holds either a decimal
 * or a double, as chosen by ParserMode. A value arriving through Value is converted to the
 * parser's type, kept in ValueInternal and formatted into StringValue with FormatString and
 * Culture. Text typed into the inner input comes back through StringValue, is parsed, and flows
 * out through ValueInternal to Value. The equality checks in the StringValue and ValueInternal
 * setters end this round trip. Property-changed callbacks copy limits, decimal digits and parser
 * mode onto NumbersOnlyBehavior, and focus calls go to Entry on UWP and to SfNumericTextBox
 * elsewhere.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NumericEntry : ContentView
    {
        /// <summary>
        /// Defaults to true, so an empty field is accepted unless a caller turns this off; the flag
        /// only reaches the input behavior on UWP.
        /// </summary>
        public static readonly BindableProperty AllowNullProperty =
            BindableProperty.Create(
                propertyName: "AllowNull",
                returnType: typeof(bool),
                declaringType: typeof(NumericEntry),
                defaultValue: true,
                defaultBindingMode: BindingMode.OneWay,
                validateValue: null,
                propertyChanged: OnAllowNullChanged);

        public bool AllowNull
        {
            get { return (bool)GetValue(AllowNullProperty); }
            // Bindings and styles set a bindable property through SetValue and never run this
            // setter, so OnAllowNullChanged calls back into it to make a bound value reach
            // NumbersOnlyBehavior.IsNullable as well.
            set
            {
                SetValue(AllowNullProperty, value);

                if (Device.RuntimePlatform == Device.UWP)
                {
                    NumbersOnlyBehavior.IsNullable = value;
                }
            }
        }

        private static void OnAllowNullChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue != oldValue)
            {
                NumericEntry control = bindable as NumericEntry;
                if (control != null)
                {
                    // Goes through the CLR setter so the UWP behavior is updated; SetValue with
                    // the value just stored causes no further change.
                    control.AllowNull = (bool)newValue;
                }
            }
        }

        /// <summary>
        /// With the default null, StringValue takes its decimal separator from CurrentUICulture,
        /// and parsing and formatting with a null provider fall back to the current culture.
        /// </summary>
        public static readonly BindableProperty CultureProperty =
            BindableProperty.Create(
                propertyName: "Culture",
                returnType: typeof(CultureInfo),
                declaringType: typeof(NumericEntry),
                defaultValue: null,
                defaultBindingMode: BindingMode.OneWay,
                validateValue: null,
                propertyChanged: OnCultureChanged);

        private static void OnCultureChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue != oldValue)
            {
                NumericEntry control = bindable as NumericEntry;
                if (control != null)
                {
                    // Routes bound values through the setter so the UWP behavior gets the culture
                    // too.
                    control.Culture = (CultureInfo)newValue;
                }
            }
        }

        public CultureInfo Culture
        {
            get { return (CultureInfo)GetValue(CultureProperty); }
            set
            {
                SetValue(CultureProperty, value);

                if (Device.RuntimePlatform == Device.UWP)
                {
                    NumbersOnlyBehavior.Culture = value;
                }
            }
        }

        /// <summary>
        /// With the default null, values are formatted in the general format, so 2.50m shows as
        /// "2.50" and 2.5d as "2.5".
        /// </summary>
        public static readonly BindableProperty FormatStringProperty =
            BindableProperty.Create(
                propertyName: "FormatString",
                returnType: typeof(string),
                declaringType: typeof(NumericEntry),
                defaultValue: null,
                defaultBindingMode: BindingMode.OneWay,
                validateValue: null,
                propertyChanged: OnFormatStringChanged);

        private static void OnFormatStringChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue != oldValue)
            {
                NumericEntry control = bindable as NumericEntry;
                if (control != null)
                {
                    // Routes bound values through the setter so the UWP behavior gets the format
                    // too.
                    control.FormatString = (string)newValue;
                }
            }
        }

        public string FormatString
        {
            get { return (string)GetValue(FormatStringProperty); }
            set
            {
                SetValue(FormatStringProperty, value);

                if (Device.RuntimePlatform == Device.UWP)
                {
                    NumbersOnlyBehavior.FormatString = value;
                }
            }
        }

        /// <summary>
        /// Defaults to two digits; unlike AllowNull, Culture and FormatString, this setting is
        /// copied to the behavior on every platform, by the callback rather than by the setter.
        /// </summary>
        public static readonly BindableProperty MaximumNumberDecimalDigitsProperty =
            BindableProperty.Create(
                propertyName: "MaximumNumberDecimalDigits",
                returnType: typeof(int),
                declaringType: typeof(NumericEntry),
                defaultValue: 2,
                defaultBindingMode: BindingMode.Default,
                validateValue: null,
                propertyChanged: OnMaximumNumberDecimalDigitsChanged);

        private static void OnMaximumNumberDecimalDigitsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue != oldValue)
            {
                NumericEntry control = bindable as NumericEntry;
                if (control != null)
                {
                    control.MaximumNumberDecimalDigits = (int)newValue;
                    // Copied after the setter call, so the behavior gets the value that is now
                    // stored on the control.
                    control.NumbersOnlyBehavior.MaximumNumberDecimalDigits = control.MaximumNumberDecimalDigits;
                }
            }
        }

        public int MaximumNumberDecimalDigits
        {
            get { return (int)GetValue(MaximumNumberDecimalDigitsProperty); }
            set
            {
                SetValue(MaximumNumberDecimalDigitsProperty, value);                
            }
        }

        /// <summary>
        /// Defaults to Decimal; this mode decides whether Value, ValueInternal and the parsed
        /// bounds are decimal or double.
        /// </summary>
        public static readonly BindableProperty ParserModeProperty = BindableProperty.Create(nameof(ParserMode), typeof(Syncfusion.SfNumericTextBox.XForms.Parsers), typeof(NumericEntry), Syncfusion.SfNumericTextBox.XForms.Parsers.Decimal, BindingMode.Default, null, OnParserModePropertyChanged);

        private static void OnParserModePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue != oldValue)
            {
                NumericEntry control = bindable as NumericEntry;
                if (control != null)
                {
                    control.ParserMode = (Syncfusion.SfNumericTextBox.XForms.Parsers)newValue;
                    control.NumbersOnlyBehavior.ParserMode = control.ParserMode;
                    // Reformats the current value as the new type; the StringValue setter then
                    // reparses that text, which happens only if the formatted text differs from
                    // the text already held.
                    if (control.ParserMode == Syncfusion.SfNumericTextBox.XForms.Parsers.Decimal)
                    {
                        // A switch of parser mode converts the current value with Convert, so a
                        // value boxed as the other numeric type is converted as well.
                        control.StringValue = control.Value == null ? null : ((decimal?)Convert.ToDecimal(control.Value))?.ToString(control.FormatString, control.Culture);
                        // Only string bounds are parsed again as the new type, here with the
                        // current culture rather than Culture; bounds that are not strings stay in
                        // the behavior with whatever type they had.
                        var minimum = control.Minimum as string;
                        if (minimum != null)
                        {
                            decimal newMinimum;
                            if (decimal.TryParse(minimum, out newMinimum))
                            {
                                control.NumbersOnlyBehavior.Minimum = newMinimum;
                            }
                            else
                            {
                                control.NumbersOnlyBehavior.Minimum = null;
                            }
                        }

                        var maximum = control.Maximum as string;
                        if (maximum != null)
                        {
                            decimal newMaximum;
                            if (decimal.TryParse(maximum, out newMaximum))
                            {
                                control.NumbersOnlyBehavior.Maximum = newMaximum;
                            }
                            else
                            {
                                control.NumbersOnlyBehavior.Maximum = null;
                            }
                        }
                    }
                    else
                    {
                        // For example, a Value of 2.5m becomes 2.5d and the text "2.5"; because
                        // 2.5m.Equals(2.5d) is false, ValueInternal accepts the double and passes
                        // it on to Value.
                        control.StringValue = control.Value == null ? null : ((double?)Convert.ToDouble(control.Value))?.ToString(control.FormatString, control.Culture);
                        var minimum = control.Minimum as string;
                        if (minimum != null)
                        {
                            double newMinimum;
                            if (double.TryParse(minimum, out newMinimum))
                            {
                                control.NumbersOnlyBehavior.Minimum = newMinimum;
                            }
                            else
                            {
                                control.NumbersOnlyBehavior.Minimum = null;
                            }
                        }

                        var maximum = control.Maximum as string;
                        if (maximum != null)
                        {
                            double newMaximum;
                            if (double.TryParse(maximum, out newMaximum))
                            {
                                control.NumbersOnlyBehavior.Maximum = newMaximum;
                            }
                            else
                            {
                                control.NumbersOnlyBehavior.Maximum = null;
                            }
                        }
                    }
                }
            }
        }

        public Syncfusion.SfNumericTextBox.XForms.Parsers ParserMode
        {
            get { return (Syncfusion.SfNumericTextBox.XForms.Parsers)GetValue(ParserModeProperty); }
            set
            {
                SetValue(ParserModeProperty, value);                
            }
        }

        /// <summary>
        /// Typed as object so callers can bind decimal, double or other numeric properties; it
        /// binds two-way by default so parsed text flows back to the source.
        /// </summary>
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(object), typeof(NumericEntry), default(object),
            BindingMode.TwoWay, null, OnValuePropertyChanged);

        private static void OnValuePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue != oldValue)
            {
                NumericEntry control = bindable as NumericEntry;
                if (control != null)
                {
                    // Convert accepts any convertible input, so a bound int 3 becomes 3m here and
                    // then the text "3"; input that Convert cannot turn into a number throws.
                    if (control.ParserMode == Syncfusion.SfNumericTextBox.XForms.Parsers.Decimal)
                    {
                        control.ValueInternal = newValue == null ? (decimal?)null : Convert.ToDecimal(newValue);
                        // ValueInternal is set before StringValue, so when the StringValue setter
                        // parses the new text it finds an equal ValueInternal and does not assign
                        // it again.
                        control.StringValue = ((decimal?)control.ValueInternal)?.ToString(control.FormatString, control.Culture);
                    }
                    else
                    {
                        control.ValueInternal = newValue == null ? (double?)null : Convert.ToDouble(newValue);
                        control.StringValue = ((double?)control.ValueInternal)?.ToString(control.FormatString, control.Culture);
                    }
                }
            }
        }

        public object Value
        {
            get
            {
                return GetValue(ValueProperty);
            }
            set
            {
                // On object, == compares references, so a newly boxed number equal to the current
                // one still goes on to SetValue.
                if (Value == value) return;

                SetValue(ValueProperty, value);

            }
        }

        /// <summary>
        /// Accepts either a number, which is handed to the behavior as it is, or a string, which is
        /// parsed according to ParserMode.
        /// </summary>
        public static readonly BindableProperty MinimumProperty =
        BindableProperty.Create(nameof(Minimum), typeof(object), typeof(NumericEntry), null,
            BindingMode.TwoWay, null, OnMinimumChanged);

        private static void OnMinimumChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue != oldValue)
            {
                NumericEntry control = bindable as NumericEntry;
                if (control != null)
                {
                    // Anything that is not a string, null included, goes to the behavior
                    // unchanged; a string is parsed with the current culture, so "10" becomes 10m
                    // in Decimal mode or 10d in Double mode, and text that does not parse, such as
                    // "abc", clears the bound.
                    string minimum = newValue as string;
                    if (minimum == null)
                    {
                        control.NumbersOnlyBehavior.Minimum = newValue;
                        return;
                    }

                    if (control.ParserMode == Syncfusion.SfNumericTextBox.XForms.Parsers.Decimal)
                    {
                        decimal newMinimum;
                        if (decimal.TryParse(minimum, out newMinimum))
                        {
                            control.NumbersOnlyBehavior.Minimum = newMinimum;
                        }
                        else
                        {
                            control.NumbersOnlyBehavior.Minimum = null;
                        }
                    }
                    else
                    {
                        double newMinimum;
                        if (double.TryParse(minimum, out newMinimum))
                        {
                            control.NumbersOnlyBehavior.Minimum = newMinimum;
                        }
                        else
                        {
                            control.NumbersOnlyBehavior.Minimum = null;
                        }
                    }
                }
            }
        }

        public object Minimum
        {
            get
            {
                return (object)GetValue(MinimumProperty);
            }

            set
            {
                SetValue(MinimumProperty, value);

            }
        }

        public static readonly BindableProperty MaximumProperty =
        BindableProperty.Create(nameof(Maximum), typeof(object), typeof(NumericEntry), null,
            BindingMode.TwoWay, null, OnMaximumChanged);

        private static void OnMaximumChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue != oldValue)
            {
                NumericEntry control = bindable as NumericEntry;
                if (control != null)
                {
                    // Follows the same rules as Minimum: non-string values go through unchanged,
                    // strings are parsed per ParserMode, and unparseable text clears the bound.
                    string maximum = newValue as string;
                    if (maximum == null)
                    {
                        control.NumbersOnlyBehavior.Maximum = newValue;
                        return;
                    }

                    if (control.ParserMode == Syncfusion.SfNumericTextBox.XForms.Parsers.Decimal)
                    {
                        decimal newMaximum;
                        if (decimal.TryParse(maximum, out newMaximum))
                        {
                            control.NumbersOnlyBehavior.Maximum = newMaximum;
                        }
                        else
                        {
                            control.NumbersOnlyBehavior.Maximum = null;
                        }
                    }
                    else
                    {
                        double newMaximum;
                        if (double.TryParse(maximum, out newMaximum))
                        {
                            control.NumbersOnlyBehavior.Maximum = newMaximum;
                        }
                        else
                        {
                            control.NumbersOnlyBehavior.Maximum = null;
                        }
                    }
                }
            }
        }

        public object Maximum
        {
            get
            {
                return (object)GetValue(MaximumProperty);
            }

            set
            {
                SetValue(MaximumProperty, value);

            }
        }

        /// <summary>
        /// Holds the parsed number boxed as decimal or double, or null when the text is empty, a
        /// lone minus sign or unparseable.
        /// </summary>
        private object _valueInternal;

        public object ValueInternal
        {
            get
            {
                return _valueInternal;
            }
            set
            {
                // Equals on boxed numbers also compares their types, so 2.5m against 2.5d counts
                // as a change; when both the old and new values are null the check does not stop
                // the assignment, and Value is set to null again.
                if (_valueInternal?.Equals(value) == true) return;
                _valueInternal = value;

                // Sync Value with ValueInternal
                Value = value;

                // Raised after Value has been updated, so listeners to ValueInternal see Value
                // already in step.
                OnPropertyChanged(nameof(ValueInternal));
            }
        }

        public static readonly BindableProperty SelectAllOnFocusProperty = BindableProperty.Create(nameof(SelectAllOnFocus), typeof(bool), typeof(NumericEntry), false, BindingMode.Default, null, OnSelectAllOnFocusPropertyChanged);

        private static void OnSelectAllOnFocusPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
        }

        public bool SelectAllOnFocus
        {
            get { return (bool)GetValue(SelectAllOnFocusProperty); }
            set { SetValue(SelectAllOnFocusProperty, value); }
        }

        public static readonly BindableProperty TextAlignmentProperty = BindableProperty.Create(nameof(TextAlignment), typeof(TextAlignment), typeof(NumericEntry), TextAlignment.Start, BindingMode.Default, null, OnTextAlignmentPropertyChanged);

        private static void OnTextAlignmentPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
        }

        public TextAlignment TextAlignment
        {
            get { return (TextAlignment)GetValue(TextAlignmentProperty); }
            set { SetValue(TextAlignmentProperty, value); }
        }

        /// <summary>
        /// The -1 default is not used in practice, because the default value creator supplies the
        /// platform's default Entry font size instead.
        /// </summary>
        public static readonly BindableProperty FontSizeProperty =
            BindableProperty.Create(
                nameof(FontSize),
                typeof(double),
                typeof(NumericEntry),
                -1d,
                BindingMode.Default,
                null,
                OnFontSizePropertyChanged, null, null,
                bindable => FontSizeDefaultValueCreator());

        private static void OnFontSizePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
        }

        private static double FontSizeDefaultValueCreator()
        {
            return Device.GetNamedSize(NamedSize.Default, typeof(Entry));
        }

        public double FontSize
        {
            get { return (double)GetValue(FontSizeProperty); }
            set { SetValue(FontSizeProperty, value); }
        }

        public NumericEntry()
        {
            InitializeComponent();
            // Bindings declared inside MainGrid resolve against this control's own properties,
            // while the control's BindingContext stays inherited from its parent, so outside
            // bindings on Value keep working.
            this.MainGrid.BindingContext = this;   
        }

        /// <summary>
        /// Holds the text shown in the inner input; setting it parses the text and updates
        /// ValueInternal and Value.
        /// </summary>
        private string _stringValue;
        public string StringValue
        {
            get => _stringValue;
            set
            {
                // Stops the loop when the formatting done in OnValuePropertyChanged writes back
                // text equal to what the user typed.
                if (_stringValue == value)
                {
                    return;
                }

                _stringValue = value;

                var parsedValue = (object)null;
                // The separator comes from Culture when set, otherwise from CurrentUICulture, and
                // is placed inside a regex character class.
                var decimalSeparator = Culture?.NumberFormat?.NumberDecimalSeparator ?? CultureInfo.CurrentUICulture.NumberFormat.NumberDecimalSeparator;

                // Text that is null, a lone minus sign or negative zero in progress maps to a null
                // value; with "." as the separator, "-", "-0", "-." and "-0.00" all match, so
                // typing a negative number does not push a zero into Value.
                if (value == null || Regex.IsMatch(value, "^-[0]?[" + decimalSeparator + "]?[0]*$"))
                {
                    if (ParserMode == Syncfusion.SfNumericTextBox.XForms.Parsers.Decimal)
                    {
                        parsedValue = (decimal?)null;
                    }
                    else
                    {
                        parsedValue = (double?)null;
                    }
                }
                else if (ParserMode == Syncfusion.SfNumericTextBox.XForms.Parsers.Decimal)
                {
                    // NumberStyles.Any also accepts group separators, currency symbols and
                    // exponents, so with an en-US culture "1,234.5" gives 1234.5m; text that fails
                    // to parse yields null and clears Value.
                    parsedValue = decimal.TryParse(value, NumberStyles.Any, Culture, out decimal parsedDecimal) ? (decimal?)parsedDecimal : null;
                }
                else
                {
                    parsedValue = double.TryParse(value, NumberStyles.Any, Culture, out double parsedDouble) ? (double?)parsedDouble : null;
                }

                // Skips the assignment when the parsed number equals the current one, such as
                // "5.0" after "5", so Value is not pushed again.
                if (ValueInternal?.Equals(parsedValue) != true)
                {
                    ValueInternal = parsedValue;
                }

                // Raised after ValueInternal and Value have been updated, so a binding on
                // StringValue sees a consistent state.
                OnPropertyChanged(nameof(StringValue));

                // Fires for every change of text, even when the parsed value stays the same, such
                // as "5" becoming "5.0".
                ValueChanged?.Invoke(this, new EventArgs());
            }
        }

        public event EventHandler<EventArgs> ValueChanged;

        /// <summary>
        /// On UWP the element named Entry receives focus, while other platforms use
        /// SfNumericTextBox, matching the split between the UWP-only settings in the setters above.
        /// </summary>
        public void FocusEntry()
        {
            if (Device.RuntimePlatform == Device.UWP)
            {
                Entry.Focus();
            }
            else
            {
                SfNumericTextBox.Focus();
            }
        }

        /// <summary>
        /// Mirrors FocusEntry, so focus is removed from the same element that FocusEntry would
        /// focus on each platform.
        /// </summary>
        public void UnFocusEntry()
        {
            if (Device.RuntimePlatform == Device.UWP)
            {
                Entry.Unfocus();
            }
            else
            {
                SfNumericTextBox.Unfocus();
            }
        }
    }

}
