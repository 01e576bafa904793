using Xamarin.Forms;
using Prism.Navigation;
#if MERGED_ALT_CoworkerListContentView_GroupHeaderTemplate
using ALTEVO.CALLAREL.Client.Services.Interfaces;
#endif
using ALTEVO.CALLAREL.Client.ViewModels;
using ALTEVO.CALLAREL.Client.Helpers;
using Syncfusion.ListView.XForms;
using ALTEVO.CALLAREL.Client.Models;
using Syncfusion.XForms.Buttons;
using Prism.Services;

namespace ALTEVO.CALLAREL.Client.Views
{
    public partial class CoworkerListContentView : ContentView, IDestructible
    {
        private DataTemplate CreateGroupHeaderTemplate()
        {
            // The factory runs once per header created, so every header gets its own controls and
            // handler subscription.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    Padding = new Thickness(16, 8, 16, 0),
                    ColumnSpacing = 8,
                    RowSpacing = 0
                };
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                // Row 0 is 47 high to match the contact button's HeightRequest; row 1 holds the
                // 1-unit divider, so each header is 48 units tall plus the 8 of top padding.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(47) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

                var expandLabel = new Label
                {
                    FontSize = 24,
                    HorizontalOptions = LayoutOptions.Start,
                    Style = (Style)FindResource("IconFontLabelStyle"),
                    VerticalOptions = LayoutOptions.Center
                };
                expandLabel.SetBinding(Label.TextProperty, new Binding("IsExpand",
                    converter: (IValueConverter)FindResource("IsExpandToIconFontConverter")));
                Grid.SetRow(expandLabel, 0);
                Grid.SetColumn(expandLabel, 0);
                grid.Children.Add(expandLabel);

                var groupNameLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalOptions = LayoutOptions.Center
                };
                // Key is the group's name.
                groupNameLabel.SetBinding(Label.TextProperty, new Binding("Key"));
                groupNameLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryColor");
                Grid.SetRow(groupNameLabel, 0);
                Grid.SetColumn(groupNameLabel, 1);
                grid.Children.Add(groupNameLabel);

                var contactButton = new SfButton
                {
                    AutomationId = "Auto_Btn_CoworkerContact",
                    HeightRequest = 47,
                    HorizontalOptions = LayoutOptions.End,
                    Style = (Style)FindResource("IconButtonStyle"),
                    Text = "\uE0CF"
                };
                // The command is looked up on the list view's BindingContext, not the header's,
                // because each header is bound to its group; the group itself is passed as the
                // parameter.
                contactButton.SetBinding(SfButton.CommandProperty,
                    new Binding("BindingContext.ContactCoworkerCommand", source: CoworkerListView));
                contactButton.SetBinding(SfButton.CommandParameterProperty, new Binding("."));
                Grid.SetRow(contactButton, 0);
                Grid.SetColumn(contactButton, 2);
                grid.Children.Add(contactButton);

                var selectGroupButton = new SfButton
                {
                    AutomationId = "Auto_Btn_CoworkerEmployeeSelect",
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.End
                };
                // The Clicked handler is attached before the command binding, so it runs on every
                // tap alongside SelectGroupCommand.
                selectGroupButton.Clicked += GroupHeaderCheckBoxButton_Clicked;
                selectGroupButton.SetBinding(SfButton.CommandProperty,
                    new Binding("BindingContext.SelectGroupCommand", source: CoworkerListView));
                selectGroupButton.SetBinding(SfButton.CommandParameterProperty, new Binding("."));

                var groupCheckBox = new SfCheckBox
                {
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.Center,
                    IsThreeState = true,
                    VerticalOptions = LayoutOptions.Center
                };
                // Binding to "." passes the whole group to the converter, with the list view as
                // parameter, so one checkbox can reflect all, none or some members; IsThreeState
                // lets the partial case show.
                groupCheckBox.SetBinding(ToggleButton.IsCheckedProperty, new Binding(".",
                    converter: (IValueConverter)FindResource("GroupResultToIsSelectedConverter"),
                    converterParameter: CoworkerListView));
                // The checkbox sits inside the button, so a tap on the header's right edge goes
                // through the button's handler and command.
                selectGroupButton.Content = groupCheckBox;
                Grid.SetRow(selectGroupButton, 0);
                Grid.SetColumn(selectGroupButton, 3);
                grid.Children.Add(selectGroupButton);

                var divider = new BoxView
                {
                    Style = (Style)FindResource("HorizontalDividerStyle"),
                    VerticalOptions = LayoutOptions.End
                };
                Grid.SetRow(divider, 1);
                Grid.SetColumn(divider, 0);
                // Spans all four columns so the divider runs under the icon, name and both
                // buttons.
                Grid.SetColumnSpan(divider, 4);
                grid.Children.Add(divider);

                return new ViewCell { View = grid };
            });
        }

        /// <summary>
        /// Keys defined on this view override application-wide ones with the same name.
        /// Looks in this view's own resources first and falls back to the application's; the
        /// indexer on Application.Current.Resources throws when the key is found in neither.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;

            return Application.Current.Resources[key];
        }
    }
}
