/*
 * Restricts an Entry to numeric input by rewriting its text on each change. Once attached, the
 * TextChanged handler normalizes the typed text and parses it with Culture, as decimal or double
 * depending on ParserMode. It then checks the value against Minimum and Maximum, reformats it with
 * FormatString and writes the result back, or restores the previous text when parsing fails.
 * Minimum may be bound as a string, which its change callback turns into a number of the parser's
 * type. Culture starts from the resolved localizer's current culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using ALTEVO.CALLAREL.Client.Helpers;
using Prism.Ioc;
using Prism.Services;
using Syncfusion.SfNumericTextBox.XForms;

namespace ALTEVO.CALLAREL.Client.Behaviors
{
    public class NumbersOnlyBehavior : Behavior<Entry>
    {
        /// <summary>
        /// When false, clearing the entry puts "0" back instead of leaving it empty; the default is
        /// true.
        /// </summary>
        public static readonly BindableProperty IsNullableProperty =
            BindableProperty.Create(nameof(IsNullable), typeof(bool), typeof(NumbersOnlyBehavior), defaultValue: true, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty FormatStringProperty =
            BindableProperty.Create(nameof(FormatString), typeof(string), typeof(NumbersOnlyBehavior), defaultValue: NumericFormatsToString.GeneralInteger, defaultBindingMode: BindingMode.TwoWay, propertyChanged: (value, oldValue, newValue) =>
            {
            });

        public static readonly BindableProperty CultureProperty =
            BindableProperty.Create(nameof(Culture), typeof(CultureInfo), typeof(NumbersOnlyBehavior), defaultValue: CultureInfo.InvariantCulture, defaultBindingMode: BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
            {
                if (oldValue != newValue)
                {
                    (bindable as NumbersOnlyBehavior).Culture = (CultureInfo)newValue;
                }
            });

        public static readonly BindableProperty MinimumProperty =
            BindableProperty.Create(nameof(Minimum), typeof(object), typeof(NumbersOnlyBehavior), propertyChanged: OnMinimumChanged);

        private object _minimum;

        /// <summary>
        /// Used when created from XAML: it resolves the localizer from the Prism application
        /// container, so the application and its container must exist before the behavior is
        /// created.
        /// </summary>
        public NumbersOnlyBehavior() : this(Prism.PrismApplicationBase.Current.Container.Resolve<ILocalizer>())
        {

        }

        public NumbersOnlyBehavior(ILocalizer localizer)
        {
            Culture = localizer.CurrentCulture;
        }

        public bool IsNullable
        {
            get { return (bool)GetValue(IsNullableProperty); }
            set { SetValue(IsNullableProperty, value); }
        }

        public string FormatString
        {
            get { return (string)GetValue(FormatStringProperty); }
            set { SetValue(FormatStringProperty, value); }
        }

        public CultureInfo Culture
        {
            get { return (CultureInfo)GetValue(CultureProperty); }
            set { SetValue(CultureProperty, value); }
        }

        /// <summary>
        /// Its default enum value selects decimal parsing, and any other value selects double, both
        /// in the text handler and in OnMinimumChanged.
        /// </summary>
        public Parsers ParserMode { get; set; }


        private static void OnMinimumChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue != oldValue)
            {
                // A string Minimum is parsed with the current thread culture, not Culture; an
                // unparsable string becomes null, which switches the minimum check off.
                if (bindable is NumbersOnlyBehavior behavior && newValue is string text)
                {
                    if (behavior.ParserMode == default(Parsers))
                    {
                        if (decimal.TryParse(text, out decimal value))
                            behavior.Minimum = value;
                        else
                            behavior.Minimum = null;
                    }
                    else
                    {
                        if (double.TryParse(text, out double value))
                            behavior.Minimum = value;
                        else
                            behavior.Minimum = null;
                    }
                }
                else
                {
                    // Any non-string value is stored as given; the decimal branch later converts
                    // it with Convert.ToDecimal.
                    if (bindable is NumbersOnlyBehavior behavior1)
                        behavior1.Minimum = newValue;
                }
            }
        }

        public object Minimum
        {
            get => GetValue(MinimumProperty);
            set => SetValue(MinimumProperty, value);
        }

        public object Maximum { get; set; }

        /// <summary>
        /// Number of max digits after the decimal separator
        /// </summary>
        public int MaximumNumberDecimalDigits { get; set; }


        protected override void OnAttachedTo(Entry entry)
        {
            entry.TextChanged += OnEntryTextChanged;
            base.OnAttachedTo(entry);
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= OnEntryTextChanged;
            base.OnDetachingFrom(entry);
        }

        void OnEntryTextChanged(object sender, TextChangedEventArgs args)
        {
            // Blank text is allowed only when IsNullable; otherwise the text is set to "0", which
            // raises TextChanged again and is then parsed normally.
            if (string.IsNullOrWhiteSpace(args.NewTextValue))
            {
                if (!IsNullable)
                    ((Entry)sender).Text = "0";
                return;
            }

            bool isValid;

            string decimalSeparator = Culture.NumberFormat.NumberDecimalSeparator;
            string newText = args.NewTextValue;

            if (Device.RuntimePlatform == Device.Android) //Android on KeyBoard
            {
                // Replaces the invariant '.' with the culture separator, so "1.5" becomes "1,5"
                // under a comma culture; two separators typed alone become a minus sign.
                if (newText.Contains(CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator))
                {
                    newText = newText.Replace(CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator, decimalSeparator);

                    if (newText == decimalSeparator + decimalSeparator)
                    {
                        newText = "-";
                    }
                }
            }

            // Leading zeros are dropped unless they precede the separator: "007" becomes "7",
            // "0,5" stays, and "000" empties and becomes "0" below.
            if (!newText.StartsWith("0" + decimalSeparator))
                newText = newText.TrimStart(new char[] { '0' });

            if (newText.Length == 0)
                newText = "0";

            // A lone minus is kept; any other input starts from the old text, so a failed parse
            // restores what was there.
            string value = newText == "-" ? newText : args.OldTextValue;


            if (newText != "-")
            {
                if (ParserMode == default(Parsers))
                {
                    isValid = decimal.TryParse(newText, NumberStyles.Any, Culture, out decimal newValue);

                    bool isValidOldValue = decimal.TryParse(args.OldTextValue, NumberStyles.Any, Culture, out decimal oldValueParsed);

                    // An unchanged numeric value, such as "1,50" after "1,5", leaves the typed
                    // text alone.
                    if (isValid && isValidOldValue && newValue == oldValueParsed)
                        return;

                    // Minimum and Maximum are converted, as they may arrive boxed as double; a
                    // failed parse leaves newValue at 0, which is also compared.
                    if (Minimum != null && newValue < Convert.ToDecimal(Minimum))
                    {
                        // Below the minimum, the text becomes the formatted minimum; the maximum
                        // check after it can overwrite this.
                        isValid = false;
                        value = Convert.ToDecimal(Minimum).ToString(FormatString, Culture);
                    }

                    if (Maximum != null && newValue > Convert.ToDecimal(Maximum))
                    {
                        isValid = false;
                        value = Convert.ToDecimal(Maximum).ToString(FormatString, Culture);
                    }

                    if (isValid)
                    {
                        // Partial negatives such as "-0" or "-0," match the pattern and are kept
                        // as typed; anything else is reformatted with FormatString.
                        value = Regex.IsMatch(newText, $"^-[0]?[{Culture.NumberFormat.NumberDecimalSeparator}]?[0]*$") ? newText : newValue.ToString(FormatString, Culture);

                        // When formatting leaves the normalized text unchanged, the text is
                        // written back only if normalization altered the raw input, and the
                        // handler stops.
                        if (value == newText)
                        {
                            if (newText != args.NewTextValue)
                                ((Entry)sender).Text = newText;
                            return;
                        }

                        // These steps re-add what formatting may drop: for "12," a separator is
                        // appended, and for "1,50" the separator plus the part after the last
                        // separator, "50", is appended.
                        if (newText.EndsWith(decimalSeparator))
                            value = value + decimalSeparator;

                        if (newText.Contains(decimalSeparator) && newText.EndsWith("0"))
                        {
                            var decimalSeparatorModified = newText.Split(new string[] { decimalSeparator }, StringSplitOptions.None);
                            value = value + decimalSeparator + decimalSeparatorModified[decimalSeparatorModified.Length - 1];
                        }
                    }
                }
                else
                {
                    // This branch parses and formats with Culture, as the separator handling does.
                    isValid = double.TryParse(newText, NumberStyles.Any, Culture, out double newValue);

                    bool isValidOldValue = double.TryParse(args.OldTextValue, NumberStyles.Any, Culture, out double oldValueParsed);

                    // Doubles within 0.0005 of the old value count as unchanged.
                    if (isValid && isValidOldValue && Math.Abs(newValue - oldValueParsed) < 0.0005)
                        return;

                    // Here Minimum and Maximum are unboxed with a double cast, so they must hold
                    // boxed doubles, as OnMinimumChanged produces from strings in this mode; a
                    // boxed decimal or int would throw InvalidCastException.
                    if (Minimum != null && newValue < (double)Minimum)
                    {
                        isValid = false;
                        value = ((double)Minimum).ToString(FormatString, Culture);
                    }

                    if (Maximum != null && newValue > (double)Maximum)
                    {
                        isValid = false;
                        value = ((double)Maximum).ToString(FormatString, Culture);
                    }

                    if (isValid)
                    {
                        value = newValue.ToString(FormatString, Culture);

                        // This compares with the raw input rather than the normalized newText, so
                        // text changed by zero trimming or separator replacement is written back.
                        if (value == args.NewTextValue)
                            return;

                        if (newText.EndsWith(decimalSeparator))
                            value = value + decimalSeparator;

                        if (newText.Contains(decimalSeparator) && newText.EndsWith("0"))
                        {
                            var decimalSeparatorModified = newText.Split(new string[] { decimalSeparator }, StringSplitOptions.None);
                            value = value + decimalSeparator + decimalSeparatorModified[decimalSeparatorModified.Length - 1];
                        }
                    }
                }
            }
            else
            {
                if (ParserMode == default(Parsers))
                {
                    // When the minimum is above -1, no negative value is possible, so the minus is
                    // removed: "-" becomes empty text, which the next TextChanged pass handles
                    // like any blank input.
                    if (Minimum != null && Convert.ToDecimal(Minimum) > -1)
                        value = newText.Remove(newText.Length - 1);
                }
                else
                {
                    if (Minimum != null && (double)Minimum > -1)
                        value = newText.Remove(newText.Length - 1);
                }
            }

            ((Entry)sender).Text = value;
        }
    }
}
