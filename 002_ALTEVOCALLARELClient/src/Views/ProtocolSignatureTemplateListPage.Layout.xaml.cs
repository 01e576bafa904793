/*
 * Builds the signature-template list page in code as a root grid that overlays a busy indicator on
 * a main grid. The main grid stacks five rows: protocol merge parameters, a divider, a search and
 * sort bar, the template list, and footer command buttons. Values and commands bind to the
 * autowired view model, captions to localized text, and styles come from application resources by
 * key.
 */
using ALTEVO.CALLAREL.Client.Localization;
using ALTEVO.CALLAREL.Client.Views.CustomControls;
using Prism.Behaviors;
using Prism.Mvvm;
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using Syncfusion.SfBusyIndicator.XForms;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
	public partial class ProtocolSignatureTemplateListPage : ContentPage, IDestructible
	{
		private Grid mainGrid;
		private SfListView SignatureTemplateListView;

		private void InitializeComponent()
		{
			var rootGrid = new Grid();
			mainGrid = new Grid();
			SignatureTemplateListView = new SfListView();

			var nameScope = Xamarin.Forms.Internals.NameScope.GetNameScope(this) ?? new Xamarin.Forms.Internals.NameScope();
			Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
			nameScope.RegisterName("mainGrid", mainGrid);
			if (mainGrid.StyleId == null)
			{
				mainGrid.StyleId = "mainGrid";
			}
			nameScope.RegisterName("SignatureTemplateListView", SignatureTemplateListView);
			if (SignatureTemplateListView.StyleId == null)
			{
				SignatureTemplateListView.StyleId = "SignatureTemplateListView";
			}

			SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
			SetBinding(TitleProperty, Localize("Hdr_ProtocolSignatureTemplates"));
			ViewModelLocator.SetAutowireViewModel(this, true);

			rootGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "AppBackgroundColor");
			rootGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
			rootGrid.VerticalOptions = LayoutOptions.FillAndExpand;

			mainGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
			mainGrid.VerticalOptions = LayoutOptions.FillAndExpand;
			mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
			mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
			mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			// Header with the merge parameters of the protocol
			var headerGrid = new Grid { Margin = new Thickness(16) };
			Grid.SetRow(headerGrid, 0);
			headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			headerGrid.Children.Add(CreateCaptionLabel(0, "Lbl_ProtocolName"));
			headerGrid.Children.Add(CreateCaptionLabel(1, "Lbl_ProtocolKind"));
			headerGrid.Children.Add(CreateCaptionLabel(2, "Lbl_AttachmentUsageType"));
			headerGrid.Children.Add(CreateCaptionLabel(3, "Lbl_ProtocolFileFormat"));

			headerGrid.Children.Add(CreateValueLabel(0, new Binding("MergeParams.Name")));
			headerGrid.Children.Add(CreateValueLabel(1, new Binding("MergeParams.Kind", converter: (IValueConverter)StaticResource("EnumToTranslatedDescriptionConverter"))));
			headerGrid.Children.Add(CreateValueLabel(2, new Binding("MergeParams.UsageType", converter: (IValueConverter)StaticResource("EnumToTranslatedDescriptionConverter"))));
			headerGrid.Children.Add(CreateValueLabel(3, new Binding("MergeParams.OutputFormat", converter: (IValueConverter)StaticResource("EnumToTranslatedDescriptionConverter"))));

			mainGrid.Children.Add(headerGrid);

			var divider = new BoxView();
			Grid.SetRow(divider, 1);
			divider.Style = (Style)StaticResource("HorizontalDividerStyle");
			mainGrid.Children.Add(divider);

			// Search and sort bar
			var listActionBar = new ListActionBar();
			Grid.SetRow(listActionBar, 2);
			listActionBar.SetBinding(ListActionBar.InfoTextProperty, new Binding("ListInfo"));
			listActionBar.SetBinding(ListActionBar.SearchCommandProperty, new Binding("SearchCommand"));
			listActionBar.SetBinding(ListActionBar.SearchPlaceholderProperty, Localize("Lbl_EnterSearchText"));
			listActionBar.SetBinding(ListActionBar.SearchTextProperty, new Binding("SearchText", BindingMode.TwoWay));
			listActionBar.SetBinding(ListActionBar.SortCommandProperty, new Binding("SortCommand"));
			listActionBar.SetBinding(ListActionBar.IsSortActiveProperty, new Binding("IsListSorted"));
			mainGrid.Children.Add(listActionBar);

			// Template list
			Grid.SetRow(SignatureTemplateListView, 3);
			SignatureTemplateListView.SetValue(SfListView.AllowGroupExpandCollapseProperty, false);
			SignatureTemplateListView.AutomationId = "Auto_Viw_SignatureTemplateList";
			SignatureTemplateListView.SetBinding(SfListView.DataSourceProperty, new Binding("ItemsDs"));
			SignatureTemplateListView.SetValue(SfListView.ItemSizeProperty, 55d);
			SignatureTemplateListView.SetBinding(SfListView.ItemsSourceProperty, new Binding("Items"));
			SignatureTemplateListView.SetValue(SfListView.SelectionModeProperty, Syncfusion.ListView.XForms.SelectionMode.SingleDeselect);
			SignatureTemplateListView.Style = (Style)StaticResource("ListViewStyle");

			var itemTappedBehavior = new EventToCommandBehavior();
			itemTappedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("ItemTappedCommand"));
			itemTappedBehavior.EventArgsConverter = (IValueConverter)StaticResource("SfItemTappedEventArgsConverter");
			itemTappedBehavior.EventName = "ItemTapped";
			SignatureTemplateListView.Behaviors.Add(itemTappedBehavior);

			var itemTemplate = new DataTemplate();
			var itemTemplateLoader = new ItemTemplateLoader
			{
				parentValues = new object[] { itemTemplate, SignatureTemplateListView, mainGrid, rootGrid, this },
				root = this
			};
			((Xamarin.Forms.Internals.IDataTemplate)itemTemplate).LoadTemplate = itemTemplateLoader.LoadDataTemplate;
			SignatureTemplateListView.SetValue(SfListView.ItemTemplateProperty, itemTemplate);
			mainGrid.Children.Add(SignatureTemplateListView);

			// Footer actions
			var footerGrid = new Grid();
			Grid.SetRow(footerGrid, 4);
			footerGrid.Style = (Style)StaticResource("FooterActionBarGridStyle");
			footerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			var footerButtons = new StackLayout();
			Grid.SetRow(footerButtons, 0);
			footerButtons.Style = (Style)StaticResource("FooterButtonStackLayoutStyle");
			footerButtons.Children.Add(CreateFooterButton("Auto_Btn_SignatureTemplateUseNone", "UseNoneTemplateCommand", "\uE14C", "Lbl_UseNoneTemplate"));
			footerButtons.Children.Add(CreateFooterButton("Auto_Btn_SignatureTemplateUseDemo", "UseDemoTemplateCommand", "\uE3C9", "Lbl_UseDefaultTemplate"));
			footerButtons.Children.Add(CreateFooterButton("Auto_Btn_SignatureTemplateViewDemoTemplate", "ViewDemoTemplateCommand", "\uE89E", "Lbl_ViewDefaultTemplate"));
			footerButtons.Children.Add(CreateFooterButton("Auto_Btn_SignatureTemplatePickTemplate", "PickTemplateCommand", "\uE2C8", "Btn_PickTemplate"));
			footerButtons.Children.Add(CreateFooterButton("Auto_Btn_SignatureTemplateSyncTemplates", "SyncTemplatesCommand", "\uE627", "Btn_Synchronize"));
			footerGrid.Children.Add(footerButtons);
			mainGrid.Children.Add(footerGrid);

			rootGrid.Children.Add(mainGrid);

			var busyIndicator = new SfBusyIndicator();
			busyIndicator.Style = (Style)StaticResource("MainBusyIndicatorStyle");
			rootGrid.Children.Add(busyIndicator);

			Content = rootGrid;
		}

		private static BindingBase Localize(string key)
		{
			// Gets the binding the localize markup extension would produce for the key, calling it
			// directly without a service provider.
			return ((IMarkupExtension<BindingBase>)new LocalizeExtension { Key = key }).ProvideValue(null);
		}

		private static object StaticResource(string key)
		{
			// The resource dictionary indexer throws if the key is missing, so every style or
			// converter key used above must exist in application resources.
			return Application.Current.Resources[key];
		}

		private static Label CreateCaptionLabel(int row, string textKey)
		{
			var label = new Label();
			Grid.SetRow(label, row);
			Grid.SetColumn(label, 0);
			label.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
			label.SetBinding(Label.TextProperty, Localize(textKey));
			label.SetDynamicResource(Label.TextColorProperty, "PrimaryTextColor");
			return label;
		}

		/// <summary>
		/// Pairs with the caption label of the same row: captions sit in column 0, values in column
		/// 1.
		/// </summary>
		private static Label CreateValueLabel(int row, BindingBase textBinding)
		{
			var label = new Label();
			Grid.SetRow(label, row);
			Grid.SetColumn(label, 1);
			label.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
			label.SetBinding(Label.TextProperty, textBinding);
			label.SetDynamicResource(Label.TextColorProperty, "SecondaryTextColor");
			return label;
		}

		/// <summary>
		/// The icon string is a glyph in the material icon font set as the button's icon font
		/// family.
		/// </summary>
		private static FooterButton CreateFooterButton(string automationId, string commandPath, string icon, string labelKey)
		{
			var button = new FooterButton();
			button.AutomationId = automationId;
			button.SetBinding(SfButton.CommandProperty, new Binding(commandPath));
			button.IconFontFamily = (OnPlatform<string>)StaticResource("FontMaterial");
			button.SetValue(FooterButton.IconFontImageProperty, icon);
			button.SetBinding(FooterButton.IconLabelProperty, Localize(labelKey));
			return button;
		}
	}
}
