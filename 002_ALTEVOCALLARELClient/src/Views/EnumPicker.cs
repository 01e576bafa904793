/*
 * Shows the members of an enum type in a picker, each labelled with its Description attribute text
 * (or member name) passed through the localizer, and keeps the picker's index and a two-way
 * bindable SelectedItem value in step. Picking a row turns its text back into an enum value;
 * setting the value looks up its translated text to find the row. When the localizer raises
 * PropertyChanged, the rows are rebuilt and the selection is restored by text. The settings-aware
 * subclass then removes rows for values that a select-list app setting marks as disabled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ALTEVO.CALLAREL.Client.Interfaces.AppSettings;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Styles;
using Prism;
using Prism.DryIoc;
using Prism.Ioc;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Views
{
    public class EnumPicker<T> : Picker where T : struct
    {
        /// <summary>
        /// Two-way binding lets the chosen enum value flow back to the view model; the change
        /// handler moves the picker's index to match.
        /// </summary>
        public static BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(T),
            typeof(EnumPicker<T>), default(T), BindingMode.TwoWay, propertyChanged: _OnSelectedItemChanged);

        protected readonly ILocalizer _localizer;

        public EnumPicker() : this(((PrismApplicationBase)PrismApplication.Current).Container.Resolve<ILocalizer>())
        {
        }
        public EnumPicker(ILocalizer localizer)
        {
            _localizer = localizer;
            BindingContextChanged += _BindingContextChanged;
            SelectedIndexChanged += _OnSelectedIndexChanged;
            // Any property change on the localizer is treated as a language change and rebuilds
            // all rows.
            _localizer.PropertyChanged += _LanguageChanged;
            foreach (var ev in Enum.GetValues(typeof(T)))
                Items.Add(_GetEnumDescriptionTranslated(ev));

            Style = StyleHelper.TryGetResourceValue<Style>("EnumPickerStyle");
        }

        private void _LanguageChanged(object sender, PropertyChangedEventArgs e)
        {
            // The value is saved before Items is cleared so that it can be selected again by its
            // new translated text.
            var selectedValue = SelectedItem;
            Items.Clear();
            foreach (var ev in Enum.GetValues(typeof(T)))
                Items.Add(_GetEnumDescriptionTranslated(ev));
            _OnSelectedItemChanged(this, SelectedItem, selectedValue);
        }
        private void _BindingContextChanged(object sender, EventArgs e)
        {
            // Re-applies the current value so that the index matches it once a new binding context
            // has supplied the value.
            _OnSelectedItemChanged(this, SelectedItem, SelectedItem);
        }

        public T SelectedItem
        {
            get => (T)GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }
        private void _OnSelectedIndexChanged(object sender, EventArgs eventArgs)
        {
            // Only an index inside Items is used; -1 or an out-of-range index resets the value to
            // default(T).
            if (SelectedIndex >= 0 && !(SelectedIndex > Items?.Count - 1))
            {
                // Parsing the row text as a member name works when the label is the untranslated
                // name; otherwise the member is found by comparing translated descriptions, and
                // default(T) is returned if none match.
                if (!Enum.TryParse(Items[SelectedIndex], out T result))
                    result = _GetEnumByDescription(Items[SelectedIndex]);
                SelectedItem = (T)Enum.Parse(typeof(T), result.ToString());
            }
            else
                SelectedItem = default(T);
        }

        private static void _OnSelectedItemChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var picker = bindable as EnumPicker<T>;
            // Looks up the row by the value's translated text; if that text is not listed (for
            // example, because it was removed by app settings), IndexOf gives -1 and the selection
            // is cleared.
            if (newvalue != null)
                picker.SelectedIndex = picker.Items.IndexOf(_GetEnumDescriptionTranslated(newvalue));
        }

        protected static string _GetEnumDescriptionTranslated(object value)
        {
            var text = value.ToString();
            // GetField finds only named members, so a number with no matching member is returned
            // as its raw ToString text without translation.
            var fieldInfo = value.GetType().GetField(text);
            if (fieldInfo != null)
            {
                var attributes = (DescriptionAttribute[])fieldInfo.GetCustomAttributes(typeof(DescriptionAttribute), false);
                // For example, a member marked [Description("Low")] is translated from "Low",
                // while a member with no attribute or an empty one is translated from its own
                // name.
                var description = attributes.Length > 0 && !string.IsNullOrEmpty(attributes[0].Description) ? attributes[0].Description : value.ToString();
                text = ((PrismApplicationBase)PrismApplication.Current).Container.Resolve<ILocalizer>().GetText(description);
            }

            return text;
        }

        private T _GetEnumByDescription(string description)
        {
            return Enum.GetValues(typeof(T))
                .Cast<T>()
                .FirstOrDefault(x => string.Equals(_GetEnumDescriptionTranslated(x), description));
        }
    }

    public class EnumPickerForAppSettings<T> : EnumPicker<T> where T : struct
    {
        /// <summary>
        /// Changes to either this property or AppSettingName run the same removal routine, which
        /// returns early until both are set.
        /// </summary>
        public static BindableProperty AppSettingsProperty = BindableProperty.Create(nameof(AppSettings), typeof(IBaseSettings),
            typeof(EnumPickerForAppSettings<T>), null, BindingMode.OneWay, propertyChanged: AppSettingsPropertyChanged);

        public static BindableProperty AppSettingNameProperty = BindableProperty.Create(nameof(AppSettingName), typeof(string),
            typeof(EnumPickerForAppSettings<T>), null, BindingMode.OneWay, propertyChanged: AppSettingsPropertyChanged);

        public EnumPickerForAppSettings()
        {
            // Runs after the base rebuilds Items for a new language, so disabled values stay hidden.
            _localizer.PropertyChanged += (s, e) =>
            {
                var selected = SelectedItem;
                // Runs the disabled-value removal again on the rebuilt list and then restores the
                // saved value only if its row is still present.
                AppSettingsPropertyChanged(this, null, null);
                var index = Items.IndexOf(_GetEnumDescriptionTranslated(selected));
                if (index >= 0)
                    SelectedIndex = index;
            };
        }

        public IBaseSettings AppSettings
        {
            get => (IBaseSettings)GetValue(AppSettingsProperty);
            set => SetValue(AppSettingsProperty, value);
        }
        public string AppSettingName
        {
            get => (string)GetValue(AppSettingNameProperty);
            set => SetValue(AppSettingNameProperty, value);
        }

        private static void AppSettingsPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var enumPicker = bindable as EnumPickerForAppSettings<T>;
            if (enumPicker?.AppSettings == null || enumPicker.AppSettingName == null)
                return;

            var appSetting = enumPicker.AppSettings.AppSettingsProvider?.GetSetting(enumPicker.AppSettingName, false);
            // Only SelectList settings with select values can hide rows; any other setting leaves
            // the full enum list.
            if (appSetting != null && appSetting.AppSettingsConfigType == WELDAVIK.Licensing.Shared.SyncData.AppSettingsConfigTypes.SelectList && appSetting.SelectValues != null)
            {
                foreach (var value in appSetting.SelectValues.Where(x => !x.IsEnabled))
                {
                    // Each disabled entry holds the enum's underlying number as text. For example,
                    // Value "2" with IsEnabled false removes the row of the member whose integer
                    // value is 2.
                    if (int.TryParse(value.Value, out int intValue))
                    {
                        var nd = _GetEnumDescriptionTranslated(Enum.GetValues(typeof(T)).Cast<T>().FirstOrDefault(x => Convert.ToInt32(Enum.Parse(typeof(T), x.ToString())) == intValue));
                        enumPicker.Items.Remove(nd);
                    }
                }
            }
        }
        private static void AppSettingsNamePropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var enumPicker = bindable as EnumPickerForAppSettings<T>;
            if (enumPicker?.AppSettings == null || enumPicker.AppSettingName == null)
                return;
            var appSetting = enumPicker.AppSettings.AppSettingsProvider?.GetSetting(enumPicker.AppSettingName, false);
            if (appSetting != null && appSetting.AppSettingsConfigType == WELDAVIK.Licensing.Shared.SyncData.AppSettingsConfigTypes.SelectList && appSetting.SelectValues != null)
            {
                foreach (var value in appSetting.SelectValues.Where(x => !x.IsEnabled))
                {
                    if (int.TryParse(value.Value, out int intValue))
                    {
                        var nd = _GetEnumDescriptionTranslated(Enum.GetValues(typeof(T)).Cast<T>().FirstOrDefault(x => Convert.ToInt32(Enum.Parse(typeof(T), x.ToString())) == intValue));
                        enumPicker.Items.Remove(nd);
                    }
                }
            }
        }
    }
}
