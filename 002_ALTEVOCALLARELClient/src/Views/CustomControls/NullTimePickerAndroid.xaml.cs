/*
 * Wraps a TimePicker so it can show and edit a nullable time. The bindable NullableTime is the
 * source of truth, and any change to it runs _UpdateTime, which copies the value into the picker
 * and derives FormattedText and HasValue. Picks made in the picker flow back into NullableTime
 * through TimePicker_PropertyChanged, and the clear button sets it to null. For a null value the
 * picker itself is parked at zero, and _isSettingTimeToNull keeps that reset from being read back
 * as a real pick.
 */
using System;
using System.ComponentModel;
using Prism;
using Prism.DryIoc;
using Prism.Ioc;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views.CustomControls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NullTimePickerAndroid : ContentView
	{
		private string _formattedText;
		private bool _hasValue;
		private bool _isSettingTimeToNull;

		private ILocalizer Localizer { get; }

		/// <summary>
		/// Only works when the running application is a PrismApplication whose container can
		/// resolve ILocalizer; otherwise the cast or the resolve fails.
		/// </summary>
		public NullTimePickerAndroid() : this(((PrismApplication)PrismApplicationBase.Current).Container.Resolve<ILocalizer>())
		{
		}

		public NullTimePickerAndroid(ILocalizer localizer)
		{
			InitializeComponent();
			this.Localizer = localizer;
		}

		#region Bindable Properties

		public static readonly BindableProperty CultureProperty =
			BindableProperty.Create(nameof(Culture), typeof(System.Globalization.CultureInfo), typeof(NullTimePickerAndroid), System.Globalization.CultureInfo.InvariantCulture, BindingMode.OneWay, propertyChanged: OnCultureChanged);
		private static void OnCultureChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (newValue != null)
			{
				((NullTimePickerAndroid)bindable)._UpdateTime();
			}
		}
		public System.Globalization.CultureInfo Culture
		{
			get { return (System.Globalization.CultureInfo)GetValue(CultureProperty); }
			set { SetValue(CultureProperty, value); }
		}

		public static readonly BindableProperty NullableTimeProperty = BindableProperty.Create(nameof(NullableTime),
			typeof(TimeSpan?), typeof(NullTimePickerAndroid), null, BindingMode.TwoWay,
			propertyChanged: NullableTimePropertyChanged);
		private static void NullableTimePropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			((NullTimePickerAndroid)bindable)._UpdateTime();
		}
		public TimeSpan? NullableTime
		{
			get
			{
				return (TimeSpan?)GetValue(NullableTimeProperty);
			}
			set
			{
				SetValue(NullableTimeProperty, value);
				// Bindings write through the BindableProperty rather than this setter, so
				// ValueChanged is raised only for assignments made in code, such as the picker
				// handler and the clear button.
				ValueChanged?.Invoke(this, new EventArgs());
			}
		}

		#endregion Bindable Properties

		#region Public Properties

		public string FormattedText
		{
			get { return _formattedText; }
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
			get { return _hasValue; }
			set
			{
				_hasValue = value;
				OnPropertyChanged(nameof(HasValue));
			}
		}

		#endregion Public Properties

		#region Delegates and Events

		public event EventHandler<EventArgs> ValueChanged;

		#endregion Delegates and Events

		private void _UpdateTime()
		{
			if (NullableTime.HasValue)
			{
				var culture = Culture ?? System.Globalization.CultureInfo.InvariantCulture;
				var timePattern = culture.DateTimeFormat.ShortTimePattern;
				if (TimePicker.Time != NullableTime.Value)
				{
					TimePicker.Time = NullableTime.Value;
				}

				// The time is shown as a time of day on DateTime's base date, so with an en-US
				// culture 14:30 becomes "2:30 PM".
				FormattedText = new DateTime(NullableTime.Value.Ticks).ToString(timePattern, culture) ?? "";

				HasValue = true;
			}
			else
			{
				// Without the flag, the picker's change to zero would set NullableTime to 00:00
				// instead of leaving it null.
				_isSettingTimeToNull = true;
				TimePicker.Time = TimeSpan.Zero;
				_isSettingTimeToNull = false;

				FormattedText = " ";

				HasValue = false;
			}
		}

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();

			// Re-syncs the picker and text for the new context.
			_UpdateTime();
		}

		void ClearButton_OnTapped(object sender, EventArgs e)
		{
			// The null value runs _UpdateTime, which sets this flag itself and clears it again
			// before returning.
			_isSettingTimeToNull = true;
			NullableTime = null;
			_isSettingTimeToNull = false;
		}

		private void TimePicker_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(TimePicker.Time))
			{
				if (_isSettingTimeToNull) return;
				NullableTime = TimePicker.Time;
			}

			// After a clear the picker already holds zero, so choosing midnight raises no Time
			// change; losing focus at zero is the only signal left.
			if (e.PropertyName == nameof(TimePicker.IsFocused) && !TimePicker.IsFocused && TimePicker.Time == TimeSpan.Zero)
				NullableTime = TimePicker.Time;	//	Prism не вызывает обновления, если время выбранное и то, что уже есть - одинаковы
		}
	}
}
