/*
 * Builds the attachment edit page entirely in code. InitializeComponent stacks a previous/next
 * bar, the name, usage type, protocol kind and file category inputs, a note control chosen by
 * platform, cancel/save buttons and a media preview inside one scroll view. Every input and button
 * binds by property path to the view model that Prism's ViewModelLocator attaches as the binding
 * context. Visual styles, fonts and converters are looked up in the application's resources, and
 * labels get their text through localization keys.
 */
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Localization;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Validations;
using ALTEVO.CALLAREL.Client.ViewModels.Attachments;
using ALTEVO.CALLAREL.Client.Views.CustomControls;
using WELDAVIK.DataModel.Enums.Confirmation;
using Prism.Behaviors;
using Prism.Mvvm;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.TextInputLayout;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    public partial class AttachmentEditPage : BaseBackNavigationPage
    {
        /// <summary>
        /// Kept as a field so the page holds a reference to the navigation bar after it is added to
        /// the page stack.
        /// </summary>
        private StackLayout TopNavBar;

        /// <summary>
        /// Children are added in display order, so a reordered Add call moves that section on
        /// screen. On iOS and Android the note is an SfTextInputLayout with its own character
        /// count. On UWP it is a plain labelled stack. On any other platform no note control is
        /// added. The scroll view holds the whole stack, so a tall layout still scrolls.
        /// </summary>
        private void InitializeComponent()
        {
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            SetBinding(TitleProperty, Localize("Hdr_EditAttachment"));
            SetValue(ViewModelLocator.AutowireViewModelProperty, true);

            TopNavBar = CreateTopNavBar();

            var pageStack = new StackLayout
            {
                Style = (Style)GetStaticResource("EditPageBaseStackStyle"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            pageStack.Children.Add(TopNavBar);
            pageStack.Children.Add(CreateNameLayout());
            pageStack.Children.Add(CreateUsageTypeLayout());
            pageStack.Children.Add(CreateProtocolKindLayout());
            pageStack.Children.Add(CreateFileCategoryLayout());

            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                case Device.Android:
                    pageStack.Children.Add(CreateNoteInputLayout());
                    break;
                case Device.UWP:
                    pageStack.Children.Add(CreateNoteStack());
                    break;
            }

            pageStack.Children.Add(CreateActionButtons());
            pageStack.Children.Add(CreatePreviewGrid());

            var scrollView = new ScrollView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = pageStack
            };
            scrollView.SetDynamicResource(VisualElement.BackgroundColorProperty, "AppBackgroundColor");

            Content = scrollView;
        }

        /// <summary>
        /// Reads only the application-level dictionary, once, while the page is built. Callers cast
        /// the result, so the stored resource must have the expected type. Unlike
        /// SetDynamicResource, later changes to the resource are not picked up.
        /// </summary>
        private static object GetStaticResource(string key)
        {
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// Gets a binding for a localized text key by calling the LocalizeExtension markup
        /// extension from code instead of from XAML.
        /// </summary>
        private static BindingBase Localize(string key)
        {
            var extension = new LocalizeExtension { Key = key };
            // No service provider is passed, so the extension gets its binding from the key alone.
            return ((IMarkupExtension<BindingBase>)extension).ProvideValue(null);
        }

        /// <summary>
        /// Connects a control event to the view model's ValidateItemCommand. Each use gets its own
        /// behavior instance, because one behavior is attached to only one control.
        /// </summary>
        private static EventToCommandBehavior CreateValidateBehavior(string eventName)
        {
            var behavior = new EventToCommandBehavior { EventName = eventName };
            // The command is resolved by path against the control's binding context, so it follows
            // whatever view model is attached.
            behavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("ValidateItemCommand"));
            return behavior;
        }

        /// <summary>
        /// The bar has two outlined buttons bound to NavigateToPrevCommand and
        /// NavigateToNextCommand. Each button's content is a horizontal icon-and-text stack.
        /// </summary>
        private static StackLayout CreateTopNavBar()
        {
            var navBar = new StackLayout
            {
                StyleId = "TopNavBar",
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(navBar, 0);

            var previousContent = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };
            // The icon comes first in this stack, so it sits to the left of the "previous" text.
            previousContent.Children.Add(CreateIconLabel("\uE408", LayoutOptions.Start, TextAlignment.Start));
            previousContent.Children.Add(CreateNavigationTextLabel("LbLPrevious"));
            navBar.Children.Add(CreateNavigationButton("NavigateToPrevCommand", previousContent));

            // EndAndExpand pushes the "next" content to the right end of the bar.
            var nextContent = new StackLayout
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // Text before icon here mirrors the previous button, putting the icon on the outer
            // edge.
            nextContent.Children.Add(CreateNavigationTextLabel("Lbl_Next"));
            nextContent.Children.Add(CreateIconLabel("\uE409", LayoutOptions.End, TextAlignment.End));
            navBar.Children.Add(CreateNavigationButton("NavigateToNextCommand", nextContent));

            return navBar;
        }

        /// <summary>
        /// Button content is a view rather than text, so an icon label and a localized label can
        /// sit side by side.
        /// </summary>
        private static CustomSfButton CreateNavigationButton(string commandPath, View content)
        {
            var button = new CustomSfButton
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = (Style)GetStaticResource("OutlinedButtonStyle"),
                VerticalOptions = LayoutOptions.Center
            };
            button.SetBinding(SfButton.CommandProperty, new Binding(commandPath));
            button.Content = content;
            return button;
        }

        /// <summary>
        /// The glyph is shown in the FontMaterial font, sized by FooterButtonIconFontSize. The text
        /// color follows the IconFontColor resource, so a theme change updates it live.
        /// </summary>
        private static Label CreateIconLabel(string glyph, LayoutOptions horizontalOptions, TextAlignment textAlignment)
        {
            var label = new Label
            {
                FontFamily = (OnPlatform<string>)GetStaticResource("FontMaterial"),
                FontSize = (double)GetStaticResource("FooterButtonIconFontSize"),
                HorizontalOptions = horizontalOptions,
                HorizontalTextAlignment = textAlignment,
                Text = glyph,
                VerticalOptions = LayoutOptions.Center
            };
            label.SetDynamicResource(Label.TextColorProperty, "IconFontColor");
            return label;
        }

        /// <summary>
        /// Text comes from the localization key, and the color tracks IconFontColor dynamically
        /// like the icon next to it.
        /// </summary>
        private static Label CreateNavigationTextLabel(string key)
        {
            var label = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center
            };
            label.SetBinding(Label.TextProperty, Localize(key));
            label.SetDynamicResource(Label.TextColorProperty, "IconFontColor");
            return label;
        }

        /// <summary>
        /// The name field binds to a validatable Name object. Value holds the text, IsNotValid
        /// drives the error state, and FirstValidationErrorConverter turns Errors into the shown
        /// message.
        /// </summary>
        private static SfTextInputLayout CreateNameLayout()
        {
            var nameLayout = new SfTextInputLayout();
            nameLayout.SetBinding(SfTextInputLayout.ErrorTextProperty,
                new Binding("Name.Errors", converter: (IValueConverter)GetStaticResource("FirstValidationErrorConverter")));
            nameLayout.SetBinding(SfTextInputLayout.HasErrorProperty, new Binding("Name.IsNotValid"));
            nameLayout.SetBinding(SfTextInputLayout.HintProperty, Localize("Lbl_AttachmentName"));

            var nameEntry = new Entry { AutomationId = "Auto_Ent_AttachmentName" };
            nameEntry.SetBinding(Entry.TextProperty, new Binding("Name.Value", BindingMode.TwoWay));
            // Every keystroke runs ValidateItemCommand, so the error flag and text refresh while
            // the user types.
            nameEntry.Behaviors.Add(CreateValidateBehavior("TextChanged"));

            nameLayout.InputView = nameEntry;
            return nameLayout;
        }

        /// <summary>
        /// The error flag and the error text both come from UsageTypeErrorMessage. The flag goes
        /// through StringLengthToBoolConverter, and the text is used as is.
        /// </summary>
        private static SfTextInputLayout CreateUsageTypeLayout()
        {
            var usageTypeLayout = new SfTextInputLayout();
            usageTypeLayout.SetBinding(SfTextInputLayout.HintProperty, Localize("Lbl_AttachmentUsageType"));
            usageTypeLayout.SetBinding(SfTextInputLayout.HasErrorProperty,
                new Binding("UsageTypeErrorMessage", converter: (IValueConverter)GetStaticResource("StringLengthToBoolConverter")));
            usageTypeLayout.SetBinding(SfTextInputLayout.ErrorTextProperty, new Binding("UsageTypeErrorMessage"));

            var usageTypePicker = new EnumPickerForAppSettings<IndmAttachmentUsageType> { AutomationId = "Auto_Pck_AttachmentUsageType" };
            // The picker is tied to the DefaultAttachmentUsageType setting name. The same name is
            // passed as the converter parameter for IsEnabled, so both refer to one setting.
            usageTypePicker.SetValue(EnumPickerForAppSettings<IndmAttachmentUsageType>.AppSettingNameProperty, "DefaultAttachmentUsageType");
            usageTypePicker.SetBinding(EnumPickerForAppSettings<IndmAttachmentUsageType>.AppSettingsProperty, new Binding("AppSettings"));
            // Whether the picker can be used is computed from AppSettings by
            // SettingsPropertyNameToIsEnabledConverter.
            usageTypePicker.SetBinding(VisualElement.IsEnabledProperty,
                new Binding("AppSettings",
                    converter: (IValueConverter)GetStaticResource("SettingsPropertyNameToIsEnabledConverter"),
                    converterParameter: "DefaultAttachmentUsageType"));
            // TwoWay lets a user's choice flow back into SelectedAttachmentUsageType.
            usageTypePicker.SetBinding(EnumPicker<IndmAttachmentUsageType>.SelectedItemProperty,
                new Binding("SelectedAttachmentUsageType", BindingMode.TwoWay));
            // Validation runs on SelectedIndexChanged, the picker's counterpart to the name
            // field's TextChanged.
            usageTypePicker.Behaviors.Add(CreateValidateBehavior("SelectedIndexChanged"));

            usageTypeLayout.InputView = usageTypePicker;
            return usageTypeLayout;
        }

        /// <summary>
        /// The whole protocol kind section is hidden unless IsRelevantProtocolKind is true. Helper
        /// text under the picker comes from ProtocolKindHelpText.
        /// </summary>
        private static SfTextInputLayout CreateProtocolKindLayout()
        {
            var protocolKindLayout = new SfTextInputLayout();
            protocolKindLayout.SetBinding(SfTextInputLayout.HelperTextProperty, new Binding("ProtocolKindHelpText"));
            protocolKindLayout.SetBinding(SfTextInputLayout.HintProperty, Localize("Lbl_ProtocolKind"));
            protocolKindLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsRelevantProtocolKind"));

            var protocolKindPicker = new EnumPicker<ProtocolKind> { AutomationId = "Auto_Pck_AttachmentProtocolKind" };
            // Only a path is given, so the binding mode is the property's own default.
            protocolKindPicker.SetBinding(EnumPicker<ProtocolKind>.SelectedItemProperty, new Binding("ProtocolKind"));

            protocolKindLayout.InputView = protocolKindPicker;
            return protocolKindLayout;
        }

        private static SfTextInputLayout CreateFileCategoryLayout()
        {
            var fileCategoryLayout = new SfTextInputLayout();
            fileCategoryLayout.SetBinding(SfTextInputLayout.HintProperty, Localize("Lbl_FileCategory"));

            // Items come from FileCategories. Each item is shown by its Name property.
            var fileCategoryPicker = new Picker
            {
                AutomationId = "Auto_Pck_AttachmentFileCategory",
                ItemDisplayBinding = new Binding("Name")
            };
            fileCategoryPicker.SetBinding(Picker.ItemsSourceProperty, new Binding("FileCategories"));
            // Picker.SelectedItem binds TwoWay by default, so the selection is written back to
            // SelectedFileCategory.
            fileCategoryPicker.SetBinding(Picker.SelectedItemProperty, new Binding("SelectedFileCategory"));

            fileCategoryLayout.InputView = fileCategoryPicker;
            return fileCategoryLayout;
        }

        /// <summary>
        /// Used on iOS and Android. ShowCharCount makes the layout display the note's length.
        /// </summary>
        private static SfTextInputLayout CreateNoteInputLayout()
        {
            var noteLayout = new SfTextInputLayout
            {
                ShowCharCount = true,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            noteLayout.SetBinding(SfTextInputLayout.HintProperty, Localize("Lbl_Note"));

            // The editor grows as text is entered, and the custom minimum height below keeps it
            // from shrinking under 72 units.
            var noteEditor = new CustomEditor
            {
                AutomationId = "Auto_Edt_AttachmentNote",
                Keyboard = Keyboard.Text,
                AutoSize = EditorAutoSizeOption.TextChanges
            };
            // The note is written straight into Item.Note, not a separate view model property.
            noteEditor.SetBinding(Editor.TextProperty, new Binding("Item.Note", BindingMode.TwoWay));
            noteEditor.SetValue(CustomEditor.AutoSizeMinimumHeightProperty, 72d);

            noteLayout.InputView = noteEditor;
            return noteLayout;
        }

        /// <summary>
        /// Used on UWP. A header label, an editor and a count label rebuild what the input layout
        /// provides on the other platforms.
        /// </summary>
        private static StackLayout CreateNoteStack()
        {
            var noteStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = (Style)GetStaticResource("DetailPageLabelledStackLayoutStyle")
            };

            var headerLabel = new Label { Style = (Style)GetStaticResource("PageContentFieldHeaderLabelStyle") };
            headerLabel.SetBinding(Label.TextProperty, Localize("Lbl_Note"));
            noteStack.Children.Add(headerLabel);

            // Uses the same AutomationId as the mobile editor, so one UI test locator matches on
            // every platform.
            var noteEditor = new Editor { AutomationId = "Auto_Edt_AttachmentNote" };
            noteEditor.SetBinding(Editor.TextProperty, new Binding("Item.Note", BindingMode.TwoWay));
            noteStack.Children.Add(noteEditor);

            var characterCountLabel = new Label
            {
                Style = (Style)GetStaticResource("PageContentFieldHeaderLabelStyle"),
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 0, 16, 0)
            };
            // The count is derived from Item.Note by StringLengthToCharacterCountConverter, so it
            // updates with every edit.
            characterCountLabel.SetBinding(Label.TextProperty,
                new Binding("Item.Note", converter: (IValueConverter)GetStaticResource("StringLengthToCharacterCountConverter")));
            noteStack.Children.Add(characterCountLabel);

            return noteStack;
        }

        /// <summary>
        /// Cancel and save both fill horizontally, so they share the row equally with 16 units
        /// between them. EndAndExpand pushes the row toward the bottom of the free space.
        /// </summary>
        private static StackLayout CreateActionButtons()
        {
            var buttonStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 16,
                Margin = new Thickness(0, 16, 0, 0),
                VerticalOptions = LayoutOptions.EndAndExpand
            };

            var cancelButton = new CustomSfButton
            {
                AutomationId = "Auto_Btn_AttachmentCancel",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = (Style)GetStaticResource("OutlinedButtonStyle"),
                VerticalOptions = LayoutOptions.End
            };
            // Cancel uses the outlined style and save the contained style, marking save as the
            // main action.
            cancelButton.SetBinding(SfButton.CommandProperty, new Binding("CancelItemCommand"));
            cancelButton.SetBinding(SfButton.TextProperty, Localize("Btn_Cancel"));
            buttonStack.Children.Add(cancelButton);

            var saveButton = new CustomSfButton
            {
                AutomationId = "Auto_Btn_AttachmentSave",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = (Style)GetStaticResource("ContainedButtonStyle"),
                VerticalOptions = LayoutOptions.End
            };
            saveButton.SetBinding(SfButton.CommandProperty, new Binding("SaveItemCommand"));
            saveButton.SetBinding(SfButton.TextProperty, Localize("Btn_Save"));
            buttonStack.Children.Add(saveButton);

            return buttonStack;
        }

        /// <summary>
        /// The icon label and the image are added to the same grid cell and overlap. Which one is
        /// visible depends on ShowMediaPlaceholder and ShowAttachmentImage.
        /// </summary>
        private static Grid CreatePreviewGrid()
        {
            var previewGrid = new Grid
            {
                Margin = new Thickness(0, 20, 0, 20),
                HeightRequest = 500,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            // A 250-point glyph from the FontAwesome font fills the 500-high preview area when no
            // image is shown.
            var placeholderLabel = new Label
            {
                FontFamily = (OnPlatform<string>)GetStaticResource("FontAwesome"),
                FontSize = 250,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            // MediaType sets both the glyph and its color through two converters, so each media
            // type gets its own icon and color.
            placeholderLabel.SetBinding(Label.TextProperty,
                new Binding("MediaType", converter: (IValueConverter)GetStaticResource("MediaTypeToIconFontConverter")));
            placeholderLabel.SetBinding(Label.TextColorProperty,
                new Binding("MediaType", converter: (IValueConverter)GetStaticResource("MediaTypeToColorConverter")));
            placeholderLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowMediaPlaceholder"));
            previewGrid.Children.Add(placeholderLabel);

            // AspectFit scales the whole image to fit the grid without cropping.
            var attachmentImage = new Image { Aspect = Aspect.AspectFit };
            attachmentImage.SetBinding(Image.SourceProperty, new Binding("AttachmentImage"));
            attachmentImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowAttachmentImage"));
            previewGrid.Children.Add(attachmentImage);

            return previewGrid;
        }
    }
}
