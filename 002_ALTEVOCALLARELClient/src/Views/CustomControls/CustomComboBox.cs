/*
 * Extends SfComboBox for MVVM use. ComboBoxDataSource, PlaceHolder and ReadOnly forward into the
 * base DataSource, Watermark and IsEnabled whenever they change. Two bindable commands are run
 * from the base control's selection and text events.
 */
using System.Collections;
using System.Windows.Input;
using Syncfusion.XForms.ComboBox;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Views.CustomControls
{
    /// <summary>
    /// The app's combo box: runs SelectionChangedCommand with the selected item and SearchTextChangedCommand with the
    /// typed text; ComboBoxDataSource and PlaceHolder feed the data source and watermark, ReadOnly disables it.
    /// </summary>
    public class CustomComboBox : SfComboBox
    {
        public static readonly BindableProperty ComboBoxDataSourceProperty =
            BindableProperty.Create(nameof(ComboBoxDataSource), typeof(IEnumerable), typeof(CustomComboBox),
                propertyChanged: (b, o, n) => ((CustomComboBox)b).DataSource = (IEnumerable)n);

        public static readonly BindableProperty PlaceHolderProperty =
            BindableProperty.Create(nameof(PlaceHolder), typeof(string), typeof(CustomComboBox),
                propertyChanged: (b, o, n) => ((CustomComboBox)b).Watermark = (string)n);

        /// <summary>
        /// Inverted into IsEnabled, so ReadOnly true disables the whole control, not only text
        /// editing. An IsEnabled value set elsewhere is overwritten by the next ReadOnly change.
        /// </summary>
        public static readonly BindableProperty ReadOnlyProperty =
            BindableProperty.Create(nameof(ReadOnly), typeof(bool), typeof(CustomComboBox), false,
                propertyChanged: (b, o, n) => ((CustomComboBox)b).IsEnabled = !(bool)n);

        public static readonly BindableProperty SelectionChangedCommandProperty =
            BindableProperty.Create(nameof(SelectionChangedCommand), typeof(ICommand), typeof(CustomComboBox));

        public static readonly BindableProperty SearchTextChangedCommandProperty =
            BindableProperty.Create(nameof(SearchTextChangedCommand), typeof(ICommand), typeof(CustomComboBox));

        public CustomComboBox()
        {
            // Passes the event's Value as the command parameter; CanExecute is not checked before
            // Execute runs.
            SelectionChanged += (s, e) => SelectionChangedCommand?.Execute(e.Value);
            // Listens to every property change and filters for Text, so the search command runs on
            // each Text change, whether the user typed it or code set it.
            PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(Text))
                {
                    SearchTextChangedCommand?.Execute(Text);
                }
            };
        }

        public IEnumerable ComboBoxDataSource
        {
            get => (IEnumerable)GetValue(ComboBoxDataSourceProperty);
            set => SetValue(ComboBoxDataSourceProperty, value);
        }

        public string PlaceHolder
        {
            get => (string)GetValue(PlaceHolderProperty);
            set => SetValue(PlaceHolderProperty, value);
        }

        public bool ReadOnly
        {
            get => (bool)GetValue(ReadOnlyProperty);
            set => SetValue(ReadOnlyProperty, value);
        }

        public ICommand SelectionChangedCommand
        {
            get => (ICommand)GetValue(SelectionChangedCommandProperty);
            set => SetValue(SelectionChangedCommandProperty, value);
        }

        public ICommand SearchTextChangedCommand
        {
            get => (ICommand)GetValue(SearchTextChangedCommandProperty);
            set => SetValue(SearchTextChangedCommandProperty, value);
        }

        /// <summary>
        /// Plain properties, not bindable, so XAML can set them only to fixed values.
        /// </summary>
        public int AutoSearchLength { get; set; }

        public bool ChangeSizeOnFilter { get; set; }

        public bool IsDropDownOpen { get; set; }
    }
}
