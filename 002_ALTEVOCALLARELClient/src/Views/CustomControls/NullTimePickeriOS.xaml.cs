/*
 * Wraps a time picker so that a bindable TimeSpan? can be empty, and shows the value as
 * culture-formatted text with a flag for whether a time is set. Changes to NullableTime or Culture
 * go through _UpdateTime, which copies the value into the picker, or resets the picker to zero
 * when the value is null. Changes made in the picker flow back into NullableTime through its
 * property-changed handler. The _isSettingTimeToNull flag stops the zero reset from being read
 * back as a chosen time.
 */
using System;
using System.Globalization;
using Prism;
using Prism.DryIoc;
using Prism.Ioc;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views.CustomControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NullTimePickeriOS : ContentView
    {
        #region Fields

        private string _formattedText;
        private bool _hasValue;
        /// <summary>
        /// True while code resets the picker for a null value, so TimePicker_PropertyChanged
        /// ignores that Time change.
        /// </summary>
        private bool _isSettingTimeToNull;

        #endregion

        #region Properties

        private ILocalizer Localizer { get; }

        #endregion

        #region Constructors

        /// <summary>
        /// Resolves the localizer from the Prism container, so the running application must be a
        /// PrismApplication or the cast throws.
        /// </summary>
        public NullTimePickeriOS() : this(((PrismApplication)PrismApplicationBase.Current).Container.Resolve<ILocalizer>())
        {
        }

        public NullTimePickeriOS(ILocalizer localizer)
        {
            InitializeComponent();
            Localizer = localizer;
        }

        #endregion

        #region Bindable Properties

        public static readonly BindableProperty CultureProperty =
            BindableProperty.Create(nameof(Culture), typeof(CultureInfo), typeof(NullTimePickeriOS),
                CultureInfo.InvariantCulture, BindingMode.OneWay, propertyChanged: OnCultureChanged);

        private static void OnCultureChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // A null culture is ignored here; _UpdateTime would fall back to the invariant culture
            // anyway.
            if (newValue != null)
                ((NullTimePickeriOS)bindable)._UpdateTime();
        }

        public CultureInfo Culture
        {
            get => (CultureInfo)GetValue(CultureProperty);
            set => SetValue(CultureProperty, value);
        }

        public static readonly BindableProperty NullableTimeProperty =
            BindableProperty.Create(nameof(NullableTime), typeof(TimeSpan?), typeof(NullTimePickeriOS), null,
                BindingMode.TwoWay, propertyChanged: NullableTimePropertyChanged);

        private static void NullableTimePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((NullTimePickeriOS)bindable)._UpdateTime();
        }

        public TimeSpan? NullableTime
        {
            get => (TimeSpan?)GetValue(NullableTimeProperty);
            // ValueChanged fires on every assignment through this setter, even when the value is
            // unchanged; binding updates call SetValue directly and do not raise it.
            set
            {
                SetValue(NullableTimeProperty, value);
                ValueChanged?.Invoke(this, new EventArgs());
            }
        }

        #endregion

        #region Properies

        public string FormattedText
        {
            get => _formattedText;
            set
            {
                if (value != _formattedText)
                {
                    _formattedText = value;
                    OnPropertyChanged(nameof(FormattedText));
                }
            }
        }

        public bool HasValue
        {
            get => _hasValue;
            set
            {
                _hasValue = value;
                OnPropertyChanged(nameof(HasValue));
            }
        }

        #endregion

        #region Events

        public event EventHandler<EventArgs> ValueChanged;

        #endregion

        #region Methods

        private void _UpdateTime()
        {
            if (NullableTime != null)
            {
                // With invariant culture the short pattern is "HH:mm", so 14:30 becomes a DateTime
                // on day one at 14:30 and formats as "14:30".
                var culture = Culture ?? CultureInfo.InvariantCulture;
                var timeFormat = culture.DateTimeFormat.ShortTimePattern;
                // When the value differs, the picker raises a Time change and the handler writes
                // the same value back through NullableTime.
                if (TimePicker.Time != NullableTime.Value) TimePicker.Time = NullableTime.Value;
                FormattedText =
                    new DateTime(NullableTime.Value.Ticks).ToString(timeFormat, culture) ?? string.Empty;
                HasValue = true;
            }
            else
            {
                // Restores the previous flag instead of clearing it, so a reset reached from
                // ClearButton_OnTapped stays suppressed until that handler finishes.
                var wasSettingTimeToNull = _isSettingTimeToNull;
                _isSettingTimeToNull = true;
                TimePicker.Time = TimeSpan.Zero;
                _isSettingTimeToNull = wasSettingTimeToNull;
                // A single space, not an empty string.
                FormattedText = " ";
                HasValue = false;
            }
        }

        #endregion

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Refreshes the picker and text whenever the binding context changes.
            _UpdateTime();
        }

        #region Gesture

        private void ClearButton_OnTapped(object sender, EventArgs e)
        {
            _isSettingTimeToNull = true;

            NullableTime = null;

            _isSettingTimeToNull = false;
        }

        private void TimePicker_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Time")
            {
                if (_isSettingTimeToNull)
                    return;

                NullableTime = TimePicker.Time;
            }

            // Picking midnight while the picker already sits at zero raises no Time change, so
            // losing focus at zero commits zero as a real value. This also happens when the picker
            // is closed from a null state.
            if (e.PropertyName == "IsFocused" && !TimePicker.IsFocused &&
                TimePicker.Time == TimeSpan.Zero)
            {
                NullableTime = TimePicker.Time;
            }
        }

        #endregion
    }
}
