/*
 * Turns label-print messages into a copy-count popup and then a print command, and builds a stock
 * list row in code. Once the page has appeared it receives ActualStockListPageEventArgs. A print
 * message opens an ActualStockPageForLabelRequest popup whose count event goes to one of two
 * handlers. Both pass the count to SetPrintNumberOfCopiesBase with a marker that picks either
 * receiving-price or retail printing. CreateStockItemView builds an expander row bound to a stock
 * item. Fixed values such as fonts and sizes are read through FindStaticResource, and colours are
 * set as dynamic resources.
 */
using System;
using Prism.Events;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Expander = Xamarin.CommunityToolkit.UI.Views.Expander;

namespace ALTEVO.CALLAREL.Client.Views;

public partial class ActualStockListPage : ContentPage, IDestructible
{
	private readonly EventAggregator _EventAggregator;

	public ActualStockListPage(EventAggregator eventAggregator)
	{
		InitializeComponent();
		// A null aggregator fails here, at construction, rather than later when OnAppearing
		// subscribes.
		_EventAggregator = eventAggregator ?? throw new ArgumentNullException(nameof(eventAggregator));
	}

    protected override void OnAppearing()
    {
        base.OnAppearing();
		_EventAggregator.SubscribeSynchronous<ActualStockListPageEventArgs>(OnReceivedEventHandler);
    }

    private void OnReceivedEventHandler(object sender, ActualStockListPageEventArgs args)
    {
        // Only these two message types open a popup; any other type is ignored. The branches
        // differ only in which handler receives the chosen count.
        if(args.MessageType == ActualStockListPageMessageType.PrintInputBatchLabel)
        {
			var page = new ActualStockPageForLabelRequest();
			page.PrintNumberOfCopiesChanged += SetPrintNumberOfCopies;
			
			page.Initialize();
			PopupNavigation.Instance.PushAsync(page);
        }
		else if(args.MessageType == ActualStockListPageMessageType.PrintRetailtLabel)
		{
			var page = new ActualStockPageForLabelRequest();
			page.PrintNumberOfCopiesChanged += SetPrintNumberOfCopies_Retail;
			
			page.Initialize();
			PopupNavigation.Instance.PushAsync(page);
		}
    }

	/// <summary>
	/// The marker in originalInput decides which count property is set and which command runs. A
	/// marker that matches neither constant does nothing.
	/// </summary>
	private void SetPrintNumberOfCopiesBase(int numberOfCopies, object sender, int originalInput)
	{
		// A count of zero or less changes no property and runs no command.
		if (numberOfCopies > 0)
		{
			// The sender must be the view model, because the count is written to it; any other
			// sender is ignored.
			if(sender is ActualStockViewModel actualStockViewModel)
			{
				if(originalInput == OriginalInputForPrintNumberOfCopiesMessage_Receiving_Price)
				{
					// The count is stored before Execute so the command can read it. For example,
					// a count of 3 sets PrintNumberOfCopies to 3 and then runs the receiving-price
					// print.
					actualStockViewModel.PrintNumberOfCopies = numberOfCopies;
					actualStockViewModel.PrintReceivingPriceLabelCommand.Execute(null);
				}
				else if(originalInput == OriginalInputForPrintNumberOfCopiesMessage_Retail)
				{
					// Retail printing has its own count property, so the two label kinds do not
					// overwrite each other's value.
					actualStockViewModel.PrintNumberOfCopies_Retail = numberOfCopies;
					actualStockViewModel.PrintRetailtLabelCommand.Execute(null);
				}
			}
		}
	}

	private void SetPrintNumberOfCopies_Retail(object? sender, MyValueChangedEventArgs<int> args)
	{
		int numberOfCopies = args.Value;
		SetPrintNumberOfCopiesBase(numberOfCopies, sender, OriginalInputForPrintNumberOfCopiesMessage_Retail);
	}

	private void SetPrintNumberOfCopies(object? sender, MyValueChangedEventArgs<int> args)
	{
        int numberOfCopies = args.Value;
		SetPrintNumberOfCopiesBase(numberOfCopies, sender, OriginalInputForPrintNumberOfCopiesMessage_Receiving_Price);
    }

	private object FindStaticResource(string key)
	{
		// The page's own dictionary is checked first. Only when it lacks the key is the
		// application-wide dictionary used.
		if (Resources != null && Resources.TryGetValue(key, out var value))
			return value;
		return Application.Current.Resources[key];
	}

	private object CreateStockItemView()
	{
		var expander = new Expander
		{
			Margin = new Thickness(1, 0, 1, 0),
			VerticalOptions = LayoutOptions.FillAndExpand,
			AnimationLength = 10,
			AnimationEasing = Easing.Linear
		};
		// Dynamic resources follow later changes to the dictionary entry, unlike the values read
		// once through FindStaticResource.
		expander.SetDynamicResource(VisualElement.BackgroundColorProperty, "AppBackgroundColor");
		// The same Batches-to-bool conversion enables the expander here and shows the arrow below,
		// so a row that is not enabled also has no arrow.
		expander.SetBinding(VisualElement.IsEnabledProperty,
			new Binding("Batches", converter: (IValueConverter)FindStaticResource("BatchesToBoolConverter")));

		// The columns are a fixed 22-unit arrow column, a star column for name and detail that
		// takes the remaining width, and two auto columns for quantity and unit.
		var header = new Grid
		{
			HorizontalOptions = LayoutOptions.FillAndExpand,
			VerticalOptions = LayoutOptions.CenterAndExpand,
			ColumnDefinitions =
			{
				new ColumnDefinition { Width = 22 },
				new ColumnDefinition { Width = GridLength.Star },
				new ColumnDefinition { Width = GridLength.Auto },
				new ColumnDefinition { Width = GridLength.Auto }
			}
		};
		header.SetDynamicResource(VisualElement.BackgroundColorProperty, "AppBackgroundColor");

		var arrowLabel = new Label
		{
			FontFamily = (string)FindStaticResource("FontAwesome"),
			FontSize = 14,
			VerticalOptions = LayoutOptions.Center,
			VerticalTextAlignment = TextAlignment.Center,
			Text = "\uF078",
			Margin = new Thickness(5, 0),
			TextColor = (Color)FindStaticResource("IconFontColor")
		};
		arrowLabel.SetBinding(VisualElement.IsVisibleProperty,
			new Binding("Batches", converter: (IValueConverter)FindStaticResource("BatchesToBoolConverter")));
		// The trigger watches IsExpanded on the nearest Expander ancestor. While it matches, it
		// swaps the arrow label's text for the second glyph, and the original text returns when it
		// no longer matches.
		arrowLabel.Triggers.Add(new DataTrigger(typeof(Label))
		{
			Binding = new Binding("IsExpanded", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(Expander))),
			Value = "True",
			Setters = { new Setter { Property = Label.TextProperty, Value = "\uF077" } }
		});
		Grid.SetColumn(arrowLabel, 0);
		header.Children.Add(arrowLabel);

		var textStack = new StackLayout
		{
			HorizontalOptions = LayoutOptions.FillAndExpand,
			VerticalOptions = LayoutOptions.End,
			Orientation = StackOrientation.Horizontal,
			Margin = new Thickness(10)
		};
		Grid.SetColumn(textStack, 1);

		// These casts require the resources to hold a double, a string and a Color; a resource of
		// another type makes the cast throw.
		var nameLabel = new Label
		{
			FontSize = (double)FindStaticResource("ListItemFirstLineFontSize"),
			HorizontalOptions = LayoutOptions.Start,
			VerticalOptions = LayoutOptions.Center,
			LineBreakMode = LineBreakMode.TailTruncation
		};
		nameLabel.SetBinding(Label.TextProperty, "Name");
		nameLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryTextColor");
		textStack.Children.Add(nameLabel);

		var separatorLabel = new Label
		{
			FontSize = (double)FindStaticResource("ListItemSecondLineFontSize"),
			HorizontalOptions = LayoutOptions.Start,
			VerticalOptions = LayoutOptions.Center,
			LineBreakMode = LineBreakMode.TailTruncation,
			Text = "-"
		};
		separatorLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryTextColor");
		textStack.Children.Add(separatorLabel);

		var detailLabel = new Label
		{
			FontSize = (double)FindStaticResource("ListItemSecondLineFontSize"),
			HorizontalOptions = LayoutOptions.Start,
			VerticalOptions = LayoutOptions.Center,
			LineBreakMode = LineBreakMode.TailTruncation
		};
		detailLabel.SetBinding(Label.TextProperty, "Detail");
		detailLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryTextColor");
		textStack.Children.Add(detailLabel);

		header.Children.Add(textStack);

		var quantityLabel = new Label
		{
			HorizontalOptions = LayoutOptions.End,
			VerticalOptions = LayoutOptions.CenterAndExpand,
			LineBreakMode = LineBreakMode.TailTruncation,
			FontSize = (double)FindStaticResource("ListItemFirstLineFontSize")
		};
		Grid.SetColumn(quantityLabel, 2);
		quantityLabel.SetBinding(Label.TextProperty, "StockQuantity");
		quantityLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryTextColor");
		header.Children.Add(quantityLabel);

		var unitLabel = new Label
		{
			HorizontalOptions = LayoutOptions.End,
			VerticalOptions = LayoutOptions.CenterAndExpand,
			LineBreakMode = LineBreakMode.TailTruncation,
			MinimumWidthRequest = 40,
			FontSize = (double)FindStaticResource("ListItemFirstLineFontSize")
		};
		// The unit column is auto-sized, and MinimumWidthRequest of 40 asks for a minimum width
		// even for short or empty unit text.
		Grid.SetColumn(unitLabel, 3);
		unitLabel.SetBinding(Label.TextProperty, "QuantityUnit");
		unitLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryTextColor");
		header.Children.Add(unitLabel);

		expander.Header = header;
		// The batch content is created by CreateStockItemBatchesView through the template rather
		// than built here with the header.
		expander.ContentTemplate = new DataTemplate(CreateStockItemBatchesView);

		return expander;
	}
}
