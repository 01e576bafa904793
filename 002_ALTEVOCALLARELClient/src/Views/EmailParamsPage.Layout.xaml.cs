/*
 * Builds the email-parameters page entirely in code: a scrolling form with a recipient token combo
 * box, a template picker, an attachments list and a protocols switch, above a footer with two
 * command buttons, with a busy indicator layered over everything. Each control binds by
 * property-name string to the view model that Prism autowires as BindingContext, so renaming a
 * view model property silently breaks its binding here. Label texts come from Localize, which
 * turns a resource key into a binding. Styles, sizes, colors and converters are read once from
 * application resources through GetResource. Only the combo box and the main grid are kept in
 * fields; all other elements are locals owned by the visual tree.
 */
using ALTEVO.CALLAREL.Client.Localization;
using ALTEVO.CALLAREL.Client.Views.CustomControls;
using Prism.Mvvm;
using Syncfusion.SfBusyIndicator.XForms;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.ComboBox;
using Syncfusion.XForms.TextInputLayout;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using iOSPage = Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;

namespace ALTEVO.CALLAREL.Client.Views {

  public partial class EmailParamsPage : ContentPage {

    private CustomComboBox recipientsComboBox;
    private Grid mainGrid;

    private void InitializeComponent () {
      // Setting this makes Prism's ViewModelLocator resolve the page's view model and assign it as
      // BindingContext, which every plain-path Binding below resolves against.
      this.SetValue (ViewModelLocator.AutowireViewModelProperty, true);
      // On iOS this keeps content inside the safe area, away from the notch and home indicator;
      // other platforms ignore it.
      this.SetValue (iOSPage.UseSafeAreaProperty, true);
      this.SetBinding (TitleProperty, Localize ("Hdr_EmailParams"));

      // Recipients
      var recipientsHeader = new Label {
        Style = GetResource<Style> ("PageContentFieldHeaderLabelStyle")
      };
      recipientsHeader.SetBinding (Label.TextProperty, Localize ("Lbl_Recipients"));

      var tokenSettings = new TokenSettings {
        FontSize = GetResource<double> ("ComboboxTokenFontSize"),
        VerticalOptions = LayoutOptions.Center,
        HorizontalOptions = LayoutOptions.FillAndExpand,
        IsCloseButtonVisible = true,
        CornerRadius = 10d,
        DeleteButtonPlacement = DeleteButtonPlacement.Left
      };
      // Dynamic resources are used here instead of GetResource so token colors follow runtime
      // theme changes; values fetched through GetResource are read once and never update.
      tokenSettings.SetDynamicResource (TokenSettings.BackgroundColorProperty, "PrimaryColor");
      tokenSettings.SetDynamicResource (TokenSettings.TextColorProperty, "OnPrimaryColor");
      tokenSettings.SetDynamicResource (TokenSettings.SelectedBackgroundColorProperty, "OnErrorColor");
      tokenSettings.SetDynamicResource (TokenSettings.DeleteButtonColorProperty, "OnPrimaryColor");

      // DisplayMemberPath "Name" requires every item in Recipients to expose a Name property,
      // which the combo box uses for tokens and filtering.
      this.recipientsComboBox = new CustomComboBox {
        StyleId = "recipientsComboBox",
        Style = GetResource<Style> ("RecipientComboBoxStyle"),
        DisplayMemberPath = "Name",
        TokensWrapMode = TokensWrapMode.Wrap,
        IsSelectedItemsVisibleInDropDown = false,
        IgnoreDiacritic = true,
        EnableAutoSize = true,
        Watermark = "Select recipients",
        MaximumDropDownHeight = 400,
        DropDownItemHeight = 45d,
        TextSize = 16d,
        ItemTemplate = new DataTemplate (this.LoadRecipientItemTemplate),
        TokenSettings = tokenSettings
      };
      this.recipientsComboBox.SetBinding (SfComboBox.DataSourceProperty, new Binding ("Recipients"));
      // TwoWay binding lets tokens the user adds or removes flow back into
      // SelectedRecipientsIndexes, while changes the view model makes still update the tokens.
      this.recipientsComboBox.SetBinding (SfComboBox.SelectedIndicesProperty, new Binding ("SelectedRecipientsIndexes", BindingMode.TwoWay));

      var recipientsStack = new StackLayout {
        Style = GetResource<Style> ("DetailPageLabelledStackLayoutStyle"),
        HorizontalOptions = LayoutOptions.FillAndExpand,
        Spacing = 16d,
        Children = { recipientsHeader, this.recipientsComboBox }
      };

      // Template
      var templatePicker = new Picker {
        ItemDisplayBinding = new Binding ("Name")
      };
      templatePicker.SetBinding (Picker.ItemsSourceProperty, new Binding ("Templates"));
      templatePicker.SetBinding (Picker.SelectedItemProperty, new Binding ("SelectedTemplate"));

      var templateInputLayout = new SfTextInputLayout {
        InputView = templatePicker
      };
      templateInputLayout.SetBinding (SfTextInputLayout.HintProperty, Localize ("Lbl_EmailTemplate"));
      // Only the helper text's visibility comes from the view model; its wording is localized on
      // the next line.
      templateInputLayout.SetBinding (SfTextInputLayout.ShowHelperTextProperty, new Binding ("IsTemplateHelpVisibile"));
      templateInputLayout.SetBinding (SfTextInputLayout.HelperTextProperty, Localize ("Lbl_EmailTemplateListHint"));

      var uwpTemplateMessage = new Label {
        FontSize = 12d,
        HorizontalOptions = LayoutOptions.StartAndExpand,
        LineBreakMode = LineBreakMode.WordWrap,
        TextColor = GetResource<Color> ("OnErrorColor")
      };
      // Visibility and text both come from the same UwpHtmlTemplateMessage property, with
      // visibility computed by the StringLengthToBoolConverter resource, so the two cannot
      // disagree.
      uwpTemplateMessage.SetBinding (VisualElement.IsVisibleProperty, new Binding ("UwpHtmlTemplateMessage", converter: GetResource<IValueConverter> ("StringLengthToBoolConverter")));
      uwpTemplateMessage.SetBinding (Label.TextProperty, new Binding ("UwpHtmlTemplateMessage"));

      // Attachments
      var attachmentsHeader = new Label {
        Style = GetResource<Style> ("PageContentFieldHeaderLabelStyle")
      };
      attachmentsHeader.SetBinding (Label.TextProperty, Localize ("Lbl_Attachments"));

      var attachmentsList = new StackLayout {
        Margin = new Thickness (8d, 8d, 0d, 0d)
      };
      // BindableLayout creates one child per item using the attachment template and does not
      // virtualize, so every attachment name is laid out at once.
      attachmentsList.SetBinding (BindableLayout.ItemsSourceProperty, new Binding ("AttachmentsNames"));
      BindableLayout.SetItemTemplate (attachmentsList, new DataTemplate (this.LoadAttachmentItemTemplate));

      var attachmentsStack = new StackLayout {
        Style = GetResource<Style> ("DetailPageLabelledStackLayoutStyle"),
        HorizontalOptions = LayoutOptions.FillAndExpand,
        Children = { attachmentsHeader, attachmentsList }
      };

      // Protocols
      var attachProtocolsSwitch = new LabeledSwitch { AutomationId = "Auto_Swh_EmailAttachProtocols" };
      attachProtocolsSwitch.SetBinding (LabeledSwitch.TitleProperty, Localize ("Lbl_AttachProtocolsToEmail"));
      attachProtocolsSwitch.SetBinding (LabeledSwitch.DetailCheckedProperty, Localize ("Lbl_AttachProtocolsToEmailInfoOn"));
      attachProtocolsSwitch.SetBinding (LabeledSwitch.DetailUncheckedProperty, Localize ("Lbl_AttachProtocolsToEmailInfoOff"));
      // The path is the whole AppSettings object, so enablement is re-evaluated only when
      // AppSettings itself raises a change. The converter receives the setting name as its
      // parameter.
      attachProtocolsSwitch.SetBinding (VisualElement.IsEnabledProperty, new Binding ("AppSettings", converter: GetResource<IValueConverter> ("SettingsPropertyNameToIsEnabledConverter"), converterParameter: "AttachProtocolsToEmail"));
      // TwoWay so flipping the switch writes AttachProtocolsToEmail back to the view model.
      attachProtocolsSwitch.SetBinding (LabeledSwitch.IsCheckedProperty, new Binding ("AttachProtocolsToEmail", BindingMode.TwoWay));

      // Platform visibility is fixed at construction and never rebound, so the description appears
      // only when running on UWP.
      var attachProtocolsUwpDescription = new Label {
        IsVisible = Device.RuntimePlatform == Device.UWP
      };
      attachProtocolsUwpDescription.SetBinding (Label.TextProperty, Localize ("Lbl_AttachProtocolsToEmailDescUwp"));
      attachProtocolsUwpDescription.SetDynamicResource (Label.TextColorProperty, "SecondaryTextColor");

      var protocolsStack = new StackLayout {
        Orientation = StackOrientation.Vertical,
        Spacing = 20d,
        Margin = new Thickness (0d, 16d, 16d, 0d),
        Children = { attachProtocolsSwitch, attachProtocolsUwpDescription }
      };

      var contentStack = new StackLayout {
        Style = GetResource<Style> ("EditPageBaseStackStyle"),
        Spacing = 20d,
        Children = { recipientsStack, templateInputLayout, uwpTemplateMessage, attachmentsStack, protocolsStack }
      };

      var scrollView = new ScrollView {
        HorizontalOptions = LayoutOptions.FillAndExpand,
        VerticalOptions = LayoutOptions.FillAndExpand,
        Content = contentStack
      };
      scrollView.SetDynamicResource (VisualElement.BackgroundColorProperty, "AppBackgroundColor");
      // Row 0 of mainGrid has Star height, so the scroll view takes all space left after the
      // Auto-height footer row.
      Grid.SetRow (scrollView, 0);

      // Footer
      var syncTemplatesButton = new FooterButton {
        IconFontFamily = GetResource<OnPlatform<string>>("FontMaterial")
      };
      syncTemplatesButton.SetBinding (SfButton.CommandProperty, new Binding ("SyncTemplatesCommand"));
      // The icon is a glyph code point rendered with the FontMaterial family, which OnPlatform
      // resolves per platform.
      syncTemplatesButton.SetValue (FooterButton.IconFontImageProperty, "\uE627");
      syncTemplatesButton.SetBinding (FooterButton.IconLabelProperty, Localize ("Btn_SynchronizeTemplates"));

      var createEmailButton = new FooterButton {
        IconFontFamily = GetResource<OnPlatform<string>>("FontMaterial")
      };
      createEmailButton.SetBinding (SfButton.CommandProperty, new Binding ("GenerateEmailCommand"));
      createEmailButton.SetValue (FooterButton.IconFontImageProperty, "\uE0BE");
      createEmailButton.SetBinding (FooterButton.IconLabelProperty, Localize ("Btn_CreateEmail"));

      var footerButtons = new StackLayout {
        Style = GetResource<Style> ("FooterButtonStackLayoutStyle"),
        Children = { syncTemplatesButton, createEmailButton }
      };
      // This row index applies inside footerGrid, whose only row is Auto height.
      Grid.SetRow (footerButtons, 0);

      var footerGrid = new Grid {
        Style = GetResource<Style> ("FooterActionBarGridStyle"),
        RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
        Children = { footerButtons }
      };
      // This places the footer in mainGrid's second, Auto-height row, pinning it below the scroll
      // view.
      Grid.SetRow (footerGrid, 1);

      this.mainGrid = new Grid {
        StyleId = "mainGrid",
        HorizontalOptions = LayoutOptions.FillAndExpand,
        VerticalOptions = LayoutOptions.FillAndExpand,
        RowSpacing = 0d,
        RowDefinitions = {
          new RowDefinition { Height = GridLength.Star },
          new RowDefinition { Height = GridLength.Auto }
        },
        Children = { scrollView, footerGrid }
      };

      var busyIndicator = new SfBusyIndicator {
        Style = GetResource<Style> ("MainBusyIndicatorStyle")
      };

      // Both children share the single cell. busyIndicator is added last, so it draws over
      // mainGrid.
      var rootGrid = new Grid {
        HorizontalOptions = LayoutOptions.FillAndExpand,
        VerticalOptions = LayoutOptions.FillAndExpand,
        Children = { this.mainGrid, busyIndicator }
      };
      rootGrid.SetDynamicResource (VisualElement.BackgroundColorProperty, "AppBackgroundColor");

      this.Content = rootGrid;
    }

    /// <summary>
    /// Casts to the generic markup-extension interface to get a BindingBase directly. It passes
    /// null as the service provider, so it relies on LocalizeExtension not reading it.
    /// </summary>
    private static BindingBase Localize (string key) {
      return ((IMarkupExtension<BindingBase>)new LocalizeExtension { Key = key }).ProvideValue (null);
    }

    /// <summary>
    /// The unchecked cast throws if Application.Current is null, the key is missing or the stored
    /// value has another type. Unboxing is exact: a resource stored as an int, for example 16,
    /// fails when read as GetResource&lt;double&gt;.
    /// </summary>
    private static T GetResource<T> (string key) {
      return (T)Application.Current.Resources[key];
    }
  }
}
