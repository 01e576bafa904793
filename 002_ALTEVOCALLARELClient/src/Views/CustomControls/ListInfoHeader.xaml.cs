/*
 * A stack layout that exposes one bindable string, Text, for its compiled XAML content to display.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views.CustomControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListInfoHeader : StackLayout
    {
        /// <summary>
        /// OneWay with a null default, so Text stays null until a binding source supplies a value.
        /// </summary>
        public static BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(ListInfoHeader), default(string), BindingMode.OneWay);

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public ListInfoHeader()
        {
            InitializeComponent();
        }
    }
}
