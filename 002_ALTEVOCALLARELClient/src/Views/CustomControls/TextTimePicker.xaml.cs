/*
 * Shows an optional time of day in a masked text editor and as a culture-formatted string.
 * NullableTime is the source of value; changes to it, to Culture or to the binding context run
 * _UpdateTime, which writes "hh:mm" into MaskedEdit and refreshes FormattedText and HasValue. User
 * edits come back through MaskedEdit_ValueChanged, which parses the text into NullableTime or
 * clears both. The _isIntenalMaskChange flag marks writes made by _UpdateTime so the handlers can
 * skip their echo.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Prism;
using Prism.DryIoc;
using Prism.Ioc;
using Syncfusion.XForms.MaskedEdit;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views.CustomControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TextTimePicker : ContentView
    {
        /// <summary>
        /// Defaults to the invariant culture; the change callback skips null, and _UpdateTime also
        /// falls back to invariant.
        /// </summary>
        public static readonly BindableProperty CultureProperty = BindableProperty.Create(
            nameof(Culture),
            typeof(CultureInfo),
            typeof(TextTimePicker),
            CultureInfo.InvariantCulture,
            BindingMode.OneWay,
            propertyChanged: OnCultureChanged);

        public static readonly BindableProperty NullableTimeProperty = BindableProperty.Create(
                nameof(NullableTime),
                typeof(TimeSpan?),
                typeof(TextTimePicker),
                null,
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: NullableTimePropertyChanged);

        #region Fields

        string _formattedText;

        bool _hasValue;

        readonly ILocalizer _localizer;

        bool _isIntenalMaskChange;
        #endregion

        #region Constructors

        /// <summary>
        /// Requires the running application to be a PrismApplication, otherwise the cast throws
        /// before the localizer is resolved.
        /// </summary>
        public TextTimePicker() : this(((PrismApplication)PrismApplicationBase.Current).Container.Resolve<ILocalizer>()) { }

        public TextTimePicker(ILocalizer localizer)
        {
            InitializeComponent();

            _localizer = localizer;
        }

        static void OnCultureChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue != null)
            {
                ((TextTimePicker)bindable)._UpdateTime();
            }
        }

        public CultureInfo Culture
        {
            get => (CultureInfo)GetValue(CultureProperty);
            set => SetValue(CultureProperty, value);
        }

        static void NullableTimePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((TextTimePicker)bindable)._UpdateTime();
        }

        public TimeSpan? NullableTime
        {
            get => (TimeSpan?)GetValue(NullableTimeProperty);
            set
            {
                SetValue(NullableTimeProperty, value);
                // Fires on every set through this property, even with an equal value, but not when
                // a binding writes NullableTimeProperty directly.
                ValueChanged?.Invoke(this, new EventArgs());
            }
        }

        public event EventHandler<EventArgs> ValueChanged;

        void _UpdateTime()
        {
            // Raised before any write to MaskedEdit, so a ValueChanged raised during that write is
            // ignored rather than parsed back into NullableTime.
            _isIntenalMaskChange = true;

            if (NullableTime.HasValue)
            {
                CultureInfo culture = Culture ?? CultureInfo.InvariantCulture;
                string shortTimePattern = culture.DateTimeFormat.ShortTimePattern;
                // The hh specifier takes only the hours component, so 1.02:30 becomes "02:30" and
                // the day is dropped.
                string formatedTime = NullableTime.Value.ToString(@"hh\:mm");
                // Skipping an equal value avoids a needless editor update.
                if ((string) MaskedEdit.Value != formatedTime)
                    _UpdateMaskedEdit(formatedTime);

                // The span's ticks become a time on the first calendar day, so 14:30 with a
                // pattern like "h:mm tt" yields "2:30 PM".
                FormattedText = new DateTime(NullableTime.Value.Ticks).ToString(shortTimePattern, culture) ?? "";
                HasValue = true;
            }
            else
            {
                _UpdateMaskedEdit(null);

                FormattedText = " ";
                HasValue = false;
            }

            // Resets the flag when no editor event consumed it.
            _isIntenalMaskChange = false;
        }

        void _UpdateMaskedEdit(string newValue)
        {
            if (MaskedEdit != null)
                MaskedEdit.Value = newValue;
        }

        public string FormattedText
        {
            get => _formattedText;
            set
            {
                // Notifies only on a real change, unlike HasValue, which notifies on every set.
                if (value != _formattedText)
                {
                    _formattedText = value;
                    OnPropertyChanged(nameof(FormattedText));
                }
            }
        }
        #endregion

        public bool HasValue
        {
            get => _hasValue;
            set
            {
                _hasValue = value;
                OnPropertyChanged(nameof(HasValue));
            }
        }

        /// <summary>
        /// Re-syncs the editor and text once the bound values may have changed.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            _UpdateTime();
        }

        private void MaskedEdit_ValueChanged(object sender, Syncfusion.XForms.MaskedEdit.ValueChangedEventArgs eventArgs)
        {
            // A write from _UpdateTime is consumed once and the flag cleared.
            if (_isIntenalMaskChange)
            {
                _isIntenalMaskChange = false;
                return;
            }

            if (!MaskedEdit.HasError)
            {
                try
                {
                    // Non-string values become null and fail the parse; hh accepts hours 0 to 23,
                    // so "25:00" clears both values.
                    if (TimeSpan.TryParseExact(eventArgs.Value as string, @"hh\:mm", CultureInfo.InvariantCulture,
                        out var theTime))
                        NullableTime = theTime;
                    else
                    {
                        MaskedEdit.Value = null;
                        NullableTime = null;
                    }
                }
                catch (Exception)
                {
                    MaskedEdit.Value = null;
                    NullableTime = null;
                }
            }
            else
            {
                // Set time value to null, when masked edit has error.
                MaskedEdit.Value = null;
                NullableTime = null;
            }
        }

        private void ClearButton_OnTapped(object sender, EventArgs e)
        {
            // Goes through the property setter so ValueChanged fires and the display is refreshed.
            NullableTime = null;
        }

        private void TimePicker_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // If internal masked event, stop.
            if (_isIntenalMaskChange)
            {
                // Only consumes the internal-change flag; no other handling happens here.
                _isIntenalMaskChange = false;
                return;
            }
        }
    }
}
