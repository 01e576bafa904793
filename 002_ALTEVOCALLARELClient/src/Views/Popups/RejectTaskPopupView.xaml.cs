/*
 * Builds the reject-task popup's visual tree in code. It has a header, a scrollable area with an
 * info label and a reason input, and a footer with reject, report-impediment and cancel buttons,
 * all under a busy indicator inside a 450-wide frame. Texts, commands and visibility are bound by
 * path to the Prism-autowired view model. iOS and Android get an outlined input layout for the
 * reason, while UWP gets an editor with a header, an error line and a character count. Both
 * editors run ValidateReasonCommand on every text change.
 */
using ALTEVO.CALLAREL.Client.Localization;
using ALTEVO.CALLAREL.Client.Views.CustomControls;
using Prism.Behaviors;
using Prism.Mvvm;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Prism.Services;
using Syncfusion.SfBusyIndicator.XForms;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.TextInputLayout;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RejectTaskPopupView : PopupPage
    {
        // The UI view for reject task popup.
        private Grid mainGrid;
        /// <summary>
        /// Kept as fields; each button's icon takes its colour from that button's own TextColor.
        /// </summary>
        private CustomSfButton RejectButton;
        private CustomSfButton ImpedimentButton;

        public RejectTaskPopupView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only iOS, Android and UWP set padding and a reason input; any other platform keeps the
        /// default padding and shows no reason editor.
        /// </summary>
        private void InitializeComponent()
        {
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                case Device.Android:
                    Padding = new Thickness(20);
                    break;
                case Device.UWP:
                    Padding = new Thickness(150);
                    break;
            }
            SetValue(ViewModelLocator.AutowireViewModelProperty, true);

            var headerLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            headerLabel.SetBinding(Label.TextProperty, Localize("Hdr_RejectTask"));
            headerLabel.SetDynamicResource(Label.TextColorProperty, "PopupPageHeaderTextColor");

            var headerStack = new StackLayout
            {
                Padding = new Thickness(16),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal
            };
            headerStack.SetDynamicResource(VisualElement.BackgroundColorProperty, "PopupPageHeaderBackgroundColor");
            headerStack.Children.Add(headerLabel);
            Grid.SetRow(headerStack, 0);

            var infoLabel = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                LineBreakMode = LineBreakMode.WordWrap,
                Style = GetStaticResource<Style>("ContentLabelStyle"),
                VerticalOptions = LayoutOptions.Start
            };
            infoLabel.SetBinding(Label.TextProperty, Localize("Lbl_RejectTaskInfo"));

            var reasonStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            reasonStack.SetBinding(VisualElement.IsVisibleProperty, "IsActivityCreatedAutomatically");

            View reasonInput = null;
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                case Device.Android:
                    reasonInput = CreateReasonInputLayout();
                    break;
                case Device.UWP:
                    reasonInput = CreateReasonEditorStack();
                    break;
            }
            if (reasonInput != null)
            {
                reasonStack.Children.Add(reasonInput);
            }

            var activityInfoLabel = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                LineBreakMode = LineBreakMode.WordWrap,
                Style = GetStaticResource<Style>("ContentLabelStyle"),
                VerticalOptions = LayoutOptions.Start
            };
            activityInfoLabel.SetBinding(Label.TextProperty, Localize("Lbl_RejectTaskActivityInfo"));
            reasonStack.Children.Add(activityInfoLabel);

            var contentStack = new StackLayout
            {
                Spacing = 16,
                Style = GetStaticResource<Style>("EditPageBaseStackStyle")
            };
            contentStack.Children.Add(infoLabel);
            contentStack.Children.Add(reasonStack);

            var contentScroll = new ScrollView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Content = contentStack
            };
            Grid.SetRow(contentScroll, 1);

            RejectButton = new CustomSfButton
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ShowIcon = true,
                Style = GetStaticResource<Style>("OutlinedButtonStyle")
            };
            RejectButton.SetBinding(SfButton.CommandProperty, "RejectTaskCommand");
            RejectButton.SetBinding(SfButton.TextProperty, Localize("Btn_RejectTask"));
            RejectButton.ImageSource = CreateButtonIcon("\uE5C9", RejectButton);

            ImpedimentButton = new CustomSfButton
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ShowIcon = true,
                Style = GetStaticResource<Style>("OutlinedButtonStyle")
            };
            ImpedimentButton.SetBinding(SfButton.CommandProperty, "ReportImpedimentCommand");
            ImpedimentButton.SetBinding(SfButton.TextProperty, Localize("Btn_ImpedimentTask"));
            ImpedimentButton.ImageSource = CreateButtonIcon("\uE14B", ImpedimentButton);

            var actionButtons = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = Device.Idiom == TargetIdiom.Phone ? StackOrientation.Vertical : StackOrientation.Horizontal,
                Spacing = 16
            };
            actionButtons.Children.Add(RejectButton);
            actionButtons.Children.Add(ImpedimentButton);

            var cancelButton = new CustomSfButton
            {
                Style = GetStaticResource<Style>("OutlinedButtonStyle")
            };
            cancelButton.SetBinding(SfButton.CommandProperty, "CloseCommand");
            cancelButton.SetBinding(SfButton.TextProperty, Localize("Btn_Cancel"));

            var footerStack = new StackLayout
            {
                Margin = new Thickness(16, 0, 16, 16),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Vertical,
                Spacing = 16,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            footerStack.Children.Add(actionButtons);
            footerStack.Children.Add(cancelButton);
            Grid.SetRow(footerStack, 2);

            mainGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.Children.Add(headerStack);
            mainGrid.Children.Add(contentScroll);
            mainGrid.Children.Add(footerStack);

            var busyIndicator = new SfBusyIndicator
            {
                Style = GetStaticResource<Style>("MainBusyIndicatorStyle")
            };

            var rootGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            rootGrid.Children.Add(mainGrid);
            rootGrid.Children.Add(busyIndicator);

            var frame = new Frame
            {
                HorizontalOptions = LayoutOptions.Center,
                Style = GetStaticResource<Style>("PopupFrameStyle"),
                WidthRequest = 450,
                Content = rootGrid
            };

            Content = frame;
        }

        private View CreateReasonInputLayout()
        {
            var reasonEditor = new CustomEditor
            {
                AutomationId = "Auto_Ent_RejectedTaskEditReason"
            };
            reasonEditor.SetBinding(Editor.TextProperty, "Reason.Value");
            // Turns each keystroke into a ValidateReasonCommand call, so Reason.Errors and
            // Reason.IsNotValid update while the user types.
            reasonEditor.Behaviors.Add(CreateValidateReasonBehavior());

            var inputLayout = new SfTextInputLayout
            {
                InputView = reasonEditor
            };
            // The converter reduces the error collection to its first entry, so only one message
            // shows at a time.
            inputLayout.SetBinding(SfTextInputLayout.ErrorTextProperty,
                new Binding("Reason.Errors", converter: GetStaticResource<IValueConverter>("FirstValidationErrorConverter")));
            inputLayout.SetBinding(SfTextInputLayout.HasErrorProperty, "Reason.IsNotValid");
            inputLayout.SetBinding(SfTextInputLayout.HintProperty, Localize("Lbl_RejectedTaskReason"));
            return inputLayout;
        }

        private View CreateReasonEditorStack()
        {
            var reasonHeaderLabel = new Label
            {
                Style = GetStaticResource<Style>("PageContentFieldHeaderLabelStyle")
            };
            reasonHeaderLabel.SetBinding(Label.TextProperty, Localize("Lbl_RejectedTaskReason"));

            var reasonEditor = new Editor
            {
                AutomationId = "Auto_Ent_RejectedTaskEditReason"
            };
            reasonEditor.SetBinding(Editor.TextProperty, "Reason.Value");
            reasonEditor.Behaviors.Add(CreateValidateReasonBehavior());

            var errorLabel = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                FontSize = 12,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Start
            };
            // Same error source as the mobile layout, but shown in a plain label that is visible
            // only while Reason.IsNotValid is true.
            errorLabel.SetBinding(Label.TextProperty,
                new Binding("Reason.Errors", converter: GetStaticResource<IValueConverter>("FirstValidationErrorConverter")));
            errorLabel.SetBinding(VisualElement.IsVisibleProperty, "Reason.IsNotValid");
            errorLabel.SetDynamicResource(Label.TextColorProperty, "OnErrorColor");
            Grid.SetColumn(errorLabel, 0);

            var characterCountLabel = new Label
            {
                Style = GetStaticResource<Style>("PageContentFieldHeaderLabelStyle"),
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 0, 16, 0)
            };
            // Binds to the same Reason.Value as the editor; the converter turns the text's length
            // into the count shown.
            characterCountLabel.SetBinding(Label.TextProperty,
                new Binding("Reason.Value", converter: GetStaticResource<IValueConverter>("StringLengthToCharacterCountConverter")));
            Grid.SetColumn(characterCountLabel, 1);

            var reasonFooterGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start
            };
            // The star column gives the error text all spare width, and the auto column sizes to
            // the count, keeping the count at the right edge.
            reasonFooterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            reasonFooterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            reasonFooterGrid.Children.Add(errorLabel);
            reasonFooterGrid.Children.Add(characterCountLabel);

            var reasonEditorStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = GetStaticResource<Style>("DetailPageLabelledStackLayoutStyle")
            };
            reasonEditorStack.Children.Add(reasonHeaderLabel);
            reasonEditorStack.Children.Add(reasonEditor);
            reasonEditorStack.Children.Add(reasonFooterGrid);
            return reasonEditorStack;
        }

        /// <summary>
        /// Returns a new behavior on each call, so each editor gets its own instance.
        /// </summary>
        private static EventToCommandBehavior CreateValidateReasonBehavior()
        {
            var behavior = new EventToCommandBehavior
            {
                EventName = "TextChanged"
            };
            behavior.SetBinding(EventToCommandBehavior.CommandProperty, "ValidateReasonCommand");
            return behavior;
        }

        private static FontImageSource CreateButtonIcon(string glyph, SfButton button)
        {
            var icon = new FontImageSource
            {
                FontFamily = GetStaticResource<OnPlatform<string>>("FontMaterial"),
                Glyph = glyph
            };
            // The explicit source ties the icon colour to the button's TextColor, so when the
            // button style changes its text colour, the icon follows.
            icon.SetBinding(FontImageSource.ColorProperty, new Binding("TextColor", source: button));
            return icon;
        }

        private static BindingBase Localize(string key)
        {
            IMarkupExtension<BindingBase> extension = new LocalizeExtension { Key = key };
            // Called through IMarkupExtension<BindingBase> to get a typed binding, with no service
            // provider passed.
            return extension.ProvideValue(null);
        }

        private static T GetStaticResource<T>(string key)
        {
            // A missing key throws, as does a resource of another type than T, so every key used
            // above must exist in the application resources with the expected type.
            return (T)Application.Current.Resources[key];
        }
    }
}
