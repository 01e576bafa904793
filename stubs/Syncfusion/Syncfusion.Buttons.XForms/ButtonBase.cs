// Stand-in for Syncfusion.Buttons.XForms: the base of the buttons. Its default content is a plain Xamarin.Forms
// button showing the text and, from its creation, the state; a click on it, or a tap on content set instead, runs
// Command and raises Clicked. A button set as the content of another (a check box inside a button) hands its clicks
// to that button.
using System;
using System.Windows.Input;
using Syncfusion.XForms.Border;
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    public abstract class ButtonBase : SfBorder
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(ButtonBase), propertyChanged: OnButtonChanged);

        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(ButtonBase), Color.Default, propertyChanged: OnButtonChanged);

        public static readonly BindableProperty FontSizeProperty =
            BindableProperty.Create(nameof(FontSize), typeof(double), typeof(ButtonBase), 14d, propertyChanged: OnButtonChanged);

        public static readonly BindableProperty FontFamilyProperty =
            BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(ButtonBase), propertyChanged: OnButtonChanged);

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(ButtonBase), propertyChanged: OnCommandChanged);

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(ButtonBase), propertyChanged: OnButtonChanged);

        private readonly Button _button = new Button();

        protected ButtonBase()
        {
            _button.Clicked += (s, e) => SendClicked();
            Content = _button;
            GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(SendClicked) });
            UpdateButton();
        }

        public event EventHandler<EventArgs> Clicked;

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }

        public string FontFamily
        {
            get => (string)GetValue(FontFamilyProperty);
            set => SetValue(FontFamilyProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        protected virtual string DisplayText => Text;

        protected virtual ImageSource DisplayImage => null;

        protected virtual void OnClicked()
        {
        }

        protected void UpdateButton()
        {
            _button.Text = DisplayText;
            _button.ImageSource = DisplayImage;
            _button.TextColor = TextColor;
            _button.FontSize = FontSize;
            _button.FontFamily = FontFamily;
            _button.IsEnabled = Command?.CanExecute(CommandParameter) ?? true;
        }

        private void SendClicked()
        {
            if (Parent is ButtonBase outer)
            {
                outer.SendClicked();
                return;
            }
            if (!IsEnabled || Command?.CanExecute(CommandParameter) == false)
            {
                return;
            }
            OnClicked();
            Command?.Execute(CommandParameter);
            Clicked?.Invoke(this, EventArgs.Empty);
        }

        private static void OnButtonChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((ButtonBase)bindable).UpdateButton();
        }

        private static void OnCommandChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var button = (ButtonBase)bindable;
            if (oldValue is ICommand oldCommand)
            {
                oldCommand.CanExecuteChanged -= button.OnCanExecuteChanged;
            }
            if (newValue is ICommand newCommand)
            {
                newCommand.CanExecuteChanged += button.OnCanExecuteChanged;
            }
            button.UpdateButton();
        }

        private void OnCanExecuteChanged(object sender, EventArgs e)
        {
            UpdateButton();
        }
    }
}
