// Stand-in for Syncfusion.Core.XForms: SfTextInputLayout shows its input view with the hint above it, an optional
// trailing view, and the error text while HasError is set or else the helper text below it.
using Xamarin.Forms;

namespace Syncfusion.XForms.TextInputLayout
{
    public enum ViewPosition
    {
        Inside,
        Outside
    }

    [ContentProperty(nameof(InputView))]
    public class SfTextInputLayout : ContentView
    {
        public static readonly BindableProperty HintProperty =
            BindableProperty.Create(nameof(Hint), typeof(string), typeof(SfTextInputLayout));

        public static readonly BindableProperty HelperTextProperty =
            BindableProperty.Create(nameof(HelperText), typeof(string), typeof(SfTextInputLayout), propertyChanged: OnAssistiveChanged);

        public static readonly BindableProperty ShowHelperTextProperty =
            BindableProperty.Create(nameof(ShowHelperText), typeof(bool), typeof(SfTextInputLayout), true, propertyChanged: OnAssistiveChanged);

        public static readonly BindableProperty ErrorTextProperty =
            BindableProperty.Create(nameof(ErrorText), typeof(string), typeof(SfTextInputLayout), propertyChanged: OnAssistiveChanged);

        public static readonly BindableProperty HasErrorProperty =
            BindableProperty.Create(nameof(HasError), typeof(bool), typeof(SfTextInputLayout), false, propertyChanged: OnAssistiveChanged);

        public static readonly BindableProperty InputViewProperty =
            BindableProperty.Create(nameof(InputView), typeof(View), typeof(SfTextInputLayout), propertyChanged: OnViewsChanged);

        public static readonly BindableProperty TrailingViewProperty =
            BindableProperty.Create(nameof(TrailingView), typeof(View), typeof(SfTextInputLayout), propertyChanged: OnViewsChanged);

        private readonly Label _hintLabel = new Label();
        private readonly Label _assistiveLabel = new Label();
        private readonly StackLayout _inputRow = new StackLayout { Orientation = StackOrientation.Horizontal };

        public SfTextInputLayout()
        {
            // In this stub the hint is a fixed label above the input. Syncfusion's layout floats
            // the hint inside the empty input and moves it up on focus.
            _hintLabel.SetBinding(Label.TextProperty, new Binding(nameof(Hint), source: this));
            Content = new StackLayout { Spacing = 0, Children = { _hintLabel, _inputRow, _assistiveLabel } };
            UpdateAssistiveText();
        }

        public string Hint
        {
            get => (string)GetValue(HintProperty);
            set => SetValue(HintProperty, value);
        }

        public string HelperText
        {
            get => (string)GetValue(HelperTextProperty);
            set => SetValue(HelperTextProperty, value);
        }

        public bool ShowHelperText
        {
            get => (bool)GetValue(ShowHelperTextProperty);
            set => SetValue(ShowHelperTextProperty, value);
        }

        public string ErrorText
        {
            get => (string)GetValue(ErrorTextProperty);
            set => SetValue(ErrorTextProperty, value);
        }

        public bool HasError
        {
            get => (bool)GetValue(HasErrorProperty);
            set => SetValue(HasErrorProperty, value);
        }

        public View InputView
        {
            get => (View)GetValue(InputViewProperty);
            set => SetValue(InputViewProperty, value);
        }

        public View TrailingView
        {
            get => (View)GetValue(TrailingViewProperty);
            set => SetValue(TrailingViewProperty, value);
        }

        /// <summary>
        /// Never read in this stub: the trailing view always sits beside the input. Syncfusion
        /// places it inside or outside the container by this value.
        /// </summary>
        public ViewPosition TrailingViewPosition { get; set; }

        /// <summary>
        /// Never read in this stub, so no character counter appears. Syncfusion shows one below the
        /// input when this is set.
        /// </summary>
        public bool ShowCharCount { get; set; }

        private void UpdateAssistiveText()
        {
            _assistiveLabel.Text = HasError ? ErrorText : (ShowHelperText ? HelperText : null);
            _assistiveLabel.IsVisible = !string.IsNullOrEmpty(_assistiveLabel.Text);
        }

        private static void OnAssistiveChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((SfTextInputLayout)bindable).UpdateAssistiveText();
        }

        private static void OnViewsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var layout = (SfTextInputLayout)bindable;
            layout._inputRow.Children.Clear();
            if (layout.InputView != null)
            {
                layout._inputRow.Children.Add(layout.InputView);
            }
            if (layout.TrailingView != null)
            {
                layout._inputRow.Children.Add(layout.TrailingView);
            }
        }
    }
}
