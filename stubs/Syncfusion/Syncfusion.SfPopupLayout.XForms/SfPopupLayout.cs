// Stand-in for Syncfusion.SfPopupLayout.XForms: SfPopupLayout shows its popup view (header title and the content
// made from ContentTemplate) while it is open. Show raises Opening, which may cancel the opening.
using System;
using Syncfusion.XForms.Core;
using Xamarin.Forms;

namespace Syncfusion.XForms.PopupLayout
{
    public class PopupView : ContentView
    {
        public static readonly BindableProperty HeaderTitleProperty =
            BindableProperty.Create(nameof(HeaderTitle), typeof(string), typeof(PopupView));

        public string HeaderTitle
        {
            get => (string)GetValue(HeaderTitleProperty);
            set => SetValue(HeaderTitleProperty, value);
        }

        public DataTemplate ContentTemplate { get; set; }

        public DataTemplate HeaderTemplate { get; set; }

        public bool ShowHeader { get; set; } = true;

        public bool ShowFooter { get; set; } = true;

        public bool ShowCloseButton { get; set; }
    }

    public class SfPopupLayout : ContentView
    {
        public static readonly BindableProperty IsOpenProperty =
            BindableProperty.Create(nameof(IsOpen), typeof(bool), typeof(SfPopupLayout), false,
                propertyChanged: (b, o, n) => ((SfPopupLayout)b).OnIsOpenChanged((bool)n));

        public event EventHandler<CancelEventArgs> Opening;

        public bool IsOpen
        {
            get => (bool)GetValue(IsOpenProperty);
            set => SetValue(IsOpenProperty, value);
        }

        public PopupView PopupView { get; set; }

        public bool StaysOpen { get; set; }

        public bool ClosePopupOnBackButtonPressed { get; set; }

        public void Show()
        {
            var args = new CancelEventArgs();
            Opening?.Invoke(this, args);
            if (!args.Cancel)
            {
                IsOpen = true;
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (PopupView != null)
            {
                SetInheritedBindingContext(PopupView, BindingContext);
            }
        }

        private void OnIsOpenChanged(bool isOpen)
        {
            if (!isOpen || PopupView == null)
            {
                // The popup replaces this layout's own Content, and closing clears it, whereas
                // Syncfusion's popup layout keeps its content and shows the popup above it.
                Content = null;
                return;
            }

            IsVisible = true;
            var popup = new StackLayout { BackgroundColor = PopupView.BackgroundColor };
            // No footer is built here even when ShowFooter is true, unlike Syncfusion's popup,
            // which then shows footer buttons.
            if (PopupView.ShowHeader)
            {
                object header = PopupView.HeaderTemplate?.CreateContent();
                popup.Children.Add(header as View ?? new Label { Text = PopupView.HeaderTitle });
            }
            if (PopupView.ContentTemplate?.CreateContent() is View content)
            {
                popup.Children.Add(content);
            }
            Content = popup;
        }
    }
}
