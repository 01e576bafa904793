#if MERGED_ALT_CoworkerListContentView_ItemTemplate
using ALTEVO.CALLAREL.Client.Models.Task;
using ALTEVO.CALLAREL.Client.Helpers.Behaviors;
using ALTEVO.CALLAREL.Client.Helpers.Constants;
using ALTEVO.CALLAREL.Client.Helpers.Events;
using ALTEVO.CALLAREL.Client.Models.Lookups;
using ALTEVO.CALLAREL.Client.Services.MessageDialog.Interface;
using ALTEVO.CALLAREL.Client.Services.Session.Interface;
using ALTEVO.CALLAREL.Client.ViewModels.Task.MyTask;
using EssentialsPage = ALTEVO.CALLAREL.Client.Views.CustomControls.EssentialsPage;
#endif
using ALTEVO.CALLAREL.Client.Localization;
using ALTEVO.CALLAREL.Client.Resources;
using ALTEVO.CALLAREL.Client.ViewModels;
using ALTEVO.CALLAREL.Client.Views.CustomControls;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using IDestructible = Prism.Navigation.IDestructible;

namespace ALTEVO.CALLAREL.Client.Views
{
    public partial class CoworkerListContentView : ContentView, IDestructible
    {

        #region Item template

        /// <summary>
        /// Builds one row: a stretching text column plus two auto-sized columns for the sync icon
        /// and checkbox. The 47-unit content row and 1-unit divider row make each cell 48 units
        /// tall.
        /// </summary>
        private ViewCell CreateCoworkerItemCell()
        {
            var grid = new Grid
            {
                Padding = new Thickness(56, 0, 16, 0),
                ColumnSpacing = 8d,
                RowSpacing = 0d
            };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(47) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

            var textStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0d,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(textStack, 0);
            Grid.SetColumn(textStack, 0);

            var navigateToDetailTapGestureRecognizer = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            };
            // The cell's BindingContext is the row item, so the command is read from the list's
            // BindingContext instead, with the item itself passed as the parameter.
            navigateToDetailTapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ItemTappedCommand", source: CoworkerListView));
            navigateToDetailTapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            // Only the text area carries the tap, so touching the sync icon or checkbox does not
            // run the item command.
            textStack.GestureRecognizers.Add(navigateToDetailTapGestureRecognizer);

            // UWP gets text two units larger than the other platforms, for both the name and the
            // file details.
            var nameLabel = new Label
            {
                FontSize = Device.RuntimePlatform == Device.UWP ? 14d : 12d,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalOptions = LayoutOptions.Center
            };
            nameLabel.SetBinding(Label.TextProperty, new Binding("AttachmentName"));
            nameLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryTextColor");
            textStack.Children.Add(nameLabel);

            var fileInfoLabel = new Label
            {
                FontSize = Device.RuntimePlatform == Device.UWP ? 12d : 10d,
                VerticalOptions = LayoutOptions.End
            };
            fileInfoLabel.SetBinding(Label.TextProperty, new Binding("Attachment.FileInfo"));
            fileInfoLabel.SetDynamicResource(Label.TextColorProperty, "SecondaryTextColor");
            textStack.Children.Add(fileInfoLabel);

            grid.Children.Add(textStack);

            var cloudStatusLabel = new Label
            {
                Style = (Style)FindResource("IconFontLabelStyle")
            };
            Grid.SetRow(cloudStatusLabel, 0);
            Grid.SetColumn(cloudStatusLabel, 1);
            // The converter comes from resources, so changing the icon mapping needs no change
            // here.
            cloudStatusLabel.SetBinding(Label.TextProperty, new Binding("Attachment.CloudStatus", converter: (IValueConverter)FindResource("AttachmentCloudStatusToIconLabelConverter")));
            grid.Children.Add(cloudStatusLabel);

            var checkBoxButton = new SfButton
            {
                AutomationId = "Auto_Btn_CoworkerProtocolSelect",
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(checkBoxButton, 0);
            Grid.SetColumn(checkBoxButton, 2);
            // The checkbox sits inside a button so the button's Clicked handler gets the click.
            // The bound CommandParameter holds the row's item for that handler.
            checkBoxButton.Clicked += AttachmentItemCheckBoxButton_Clicked;
            checkBoxButton.SetBinding(SfButton.CommandParameterProperty, new Binding("."));

            var checkBox = new SfCheckBox
            {
                BackgroundColor = Color.Transparent,
                IsEnabled = true,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            checkBox.SetBinding(ToggleButton.IsCheckedProperty, new Binding("IsSelected"));
            checkBoxButton.Content = checkBox;
            grid.Children.Add(checkBoxButton);

            var divider = new BoxView
            {
                Style = (Style)FindResource("HorizontalDividerStyle"),
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetRow(divider, 1);
            Grid.SetColumn(divider, 0);
            // Spanning all three columns runs the divider under the full row width, not just the
            // text.
            Grid.SetColumnSpan(divider, 3);
            grid.Children.Add(divider);

            return new ViewCell { View = grid };
        }

        #endregion

    }
}
