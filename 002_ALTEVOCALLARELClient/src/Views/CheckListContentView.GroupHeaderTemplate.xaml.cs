/*
 * Builds, in code, the group header cell for the checklist's list view and looks up the styles and
 * converters it needs by resource key. Each header is a grid whose top row holds a confirm button,
 * the group's key text and an expand icon, with a thin divider underneath. The confirm button runs
 * the list's ConfirmGroupCommand with the whole group as its parameter. Data triggers swap the
 * button's icon and colour from the group's converted done state.
 */
using System.Windows.Input;
using Newtonsoft.Json;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
	public partial class CheckListContentView : ContentView, Prism.Navigation.IDestructible
	{
		/// <summary>
		/// Newtonsoft serialization skips this property.
		/// </summary>
		[JsonIgnore]
		public ICommand  CancelLastDoneCommand { set; get; }
		[JsonIgnore]
		public string CancelUndoText { set; get; }

		private DataTemplate CreateGroupHeaderTemplate()
		{
			return new DataTemplate(() =>
			{
				var grid = new Grid
				{
					ColumnSpacing = 0,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					RowSpacing = 0,
					VerticalOptions = LayoutOptions.FillAndExpand
				};
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
				// The 47-unit row holds the header content. The 1-unit row holds the divider.
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(47) });
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

				var confirmButton = new SfButton
				{
					BackgroundColor = Color.Transparent,
					BorderWidth = 0,
					HasShadow = false,
					HorizontalOptions = LayoutOptions.End
				};
				Grid.SetRow(confirmButton, 0);
				Grid.SetColumn(confirmButton, 0);
				// The binding goes through CheckListView's BindingContext, because a header cell's
				// own context is the group, not the page model.
				confirmButton.SetBinding(SfButton.CommandProperty,
					new Binding("BindingContext.ConfirmGroupCommand", source: CheckListView));
				confirmButton.SetBinding(SfButton.CommandParameterProperty, new Binding("."));
				// The converter output "false" and a null output share the first icon and differ
				// only in colour. "true" switches to the second icon.
				confirmButton.Triggers.Add(CreateGroupDoneTrigger("false", "\uE92D", "IconFontColor"));
				confirmButton.Triggers.Add(CreateGroupDoneTrigger(null, "\uE92D", "ChecklistDoneColor"));
				confirmButton.Triggers.Add(CreateGroupDoneTrigger("true", "\uE86C", "ChecklistDoneColor"));
				grid.Children.Add(confirmButton);

				var headerLayout = new StackLayout
				{
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Orientation = StackOrientation.Horizontal
				};
				Grid.SetRow(headerLayout, 0);
				Grid.SetColumn(headerLayout, 1);
				var headerLabel = new Label
				{
					Margin = new Thickness(0),
					AutomationId = "Auto_Lbl_CheckListGroupHeader",
					LineBreakMode = LineBreakMode.WordWrap,
					Style = (Style)FindStaticResource("ListViewGroupHeaderLabelStyle")
				};
				headerLabel.SetBinding(Label.TextProperty,
					new Binding("Key", converter: (IValueConverter)FindStaticResource("StringLengthToGroupHeaderTextConverter")));
				headerLayout.Children.Add(headerLabel);
				grid.Children.Add(headerLayout);

				var expandLabel = new Label
				{
					Margin = Device.RuntimePlatform == Device.UWP ? new Thickness(0, 0, 16, 0) : new Thickness(0, 0, 14, 0),
					HorizontalOptions = LayoutOptions.End,
					Style = (Style)FindStaticResource("IconFontLabelStyle"),
					VerticalOptions = LayoutOptions.Center
				};
				Grid.SetRow(expandLabel, 0);
				Grid.SetColumn(expandLabel, 2);
				expandLabel.SetBinding(Label.TextProperty,
					new Binding("IsExpand", converter: (IValueConverter)FindStaticResource("IsExpandToIconFontConverter")));
				grid.Children.Add(expandLabel);

				var divider = new BoxView
				{
					Style = (Style)FindStaticResource("HorizontalDividerStyle")
				};
				Grid.SetRow(divider, 1);
				Grid.SetColumn(divider, 0);
				// Spans all three columns, so the divider runs the full header width.
				Grid.SetColumnSpan(divider, 3);
				grid.Children.Add(divider);

				return new ViewCell { View = grid };
			});
		}

		/// <summary>
		/// Each call creates its own Label, so the triggers never share a view instance.
		/// </summary>
		private DataTrigger CreateGroupDoneTrigger(object value, string icon, string colorKey)
		{
			var trigger = new DataTrigger(typeof(SfButton))
			{
				Binding = new Binding(".", converter: (IValueConverter)FindStaticResource("GroupResultToIsDoneConverter")),
				Value = value
			};

			var iconLabel = new Label
			{
				Margin = new Thickness(14, 0),
				Style = (Style)FindStaticResource("IconFontLabelStyle"),
				Text = icon
			};
			// A dynamic resource lets the colour follow later changes to the resource.
			iconLabel.SetDynamicResource(Label.TextColorProperty, colorKey);

			trigger.Setters.Add(new Setter { Property = SfButton.ContentProperty, Value = iconLabel });
			return trigger;
		}

		/// <summary>
		/// The view's own resources are checked before the application's. A missing key yields
		/// null, so the casts at the call sites give a null style or converter instead of throwing.
		/// </summary>
		private object FindStaticResource(string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;
			if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
				return value;
			return null;
		}
	}
}
