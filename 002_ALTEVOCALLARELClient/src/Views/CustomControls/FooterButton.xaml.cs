/*
 * Extends the custom Syncfusion-based button with three string bindable properties: an icon glyph,
 * a label and an icon font family. Their values live in the Xamarin.Forms property store, so XAML
 * and bindings can set them.
 */
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views.CustomControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FooterButton : CustomSfButton
    {
        /// <summary>
        /// Each property defaults to null and binds two-way by default, so a binding with no
        /// explicit mode also writes changes back to its source.
        /// </summary>
        public static BindableProperty IconFontImageProperty = BindableProperty.Create(nameof(IconFontImage), typeof(string), typeof(FooterButton), default(string), BindingMode.TwoWay);
        public static BindableProperty IconLabelProperty = BindableProperty.Create(nameof(IconLabel), typeof(string), typeof(FooterButton), default(string), BindingMode.TwoWay);
        public static BindableProperty IconFontFamilyProperty = BindableProperty.Create(nameof(IconFontFamily), typeof(string), typeof(FooterButton), default(string), BindingMode.TwoWay);

        public FooterButton()
        {
            // Loads the XAML-defined content, which the XamlCompilation attribute compiles at
            // build time.
            InitializeComponent();
        }

        public string IconFontImage
        {
            get => (string)GetValue(IconFontImageProperty);
            set => SetValue(IconFontImageProperty, value);
        }
        public string IconLabel
        {
            get => (string)GetValue(IconLabelProperty);
            set => SetValue(IconLabelProperty, value);
        }
        public string IconFontFamily
        {
            get => (string)GetValue(IconFontFamilyProperty);
            set => SetValue(IconFontFamilyProperty, value);
        }
    }
}
