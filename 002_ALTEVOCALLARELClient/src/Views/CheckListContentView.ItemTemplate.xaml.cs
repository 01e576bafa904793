/*
 * Builds in code the visual tree for one checklist item row: a four-column, four-row grid holding
 * a tappable done icon, three header lines, mandatory and usage-type icons, a value line with a
 * checkbox, note and unit, a remark line and a bottom divider. LoadDataTemplate pulls every style,
 * converter and size through FindResource, which checks the owning view's resources before the
 * application's. The field root must be set before LoadDataTemplate runs, because both the tap
 * wiring and the resource lookup use it. Bindings get no source here, so they resolve against
 * whatever BindingContext the returned grid later receives.
 */
using Prism.Navigation;

using Syncfusion.XForms.Buttons;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    public partial class CheckListContentView : ContentView, IDestructible
    {
        private sealed partial class ItemTemplateLoader
        {
            /// <summary>
            /// Owning view; used for the tap handler and the resource lookup, so a null value makes
            /// LoadDataTemplate throw at the first use.
            /// </summary>
            internal CheckListContentView root;

            /// <summary>
            /// Each call returns a new grid with its own controls, so rows never share elements. A
            /// key missing from both dictionaries fails in FindResource, and a resource of the
            /// wrong type fails at the cast.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var itemGrid = new Grid
                {
                    ColumnSpacing = 0d,
                    RowSpacing = 0d,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // Columns, left to right: done icon (auto), text (star, takes the rest), mandatory
                // icon (fixed 40), usage type (auto). With no column spacing, a 360-wide row with
                // a 52-wide icon column and a 30-wide usage column leaves 360-52-40-30 = 238 for
                // text.
                itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
                itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                // Rows: header (star), value line (auto), remark (auto) and a 1-unit row that
                // holds the divider.
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

                // No Grid.SetRow or SetColumn call is made, so the stack sits in row 0, column 0;
                // tapping anywhere on it, margin included, raises root.IsDone_OnTapped.
                var doneStack = new StackLayout
                {
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start
                };
                var doneTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                doneTap.Tapped += root.IsDone_OnTapped;
                doneStack.GestureRecognizers.Add(doneTap);

                // The icon sets no text or style of its own. What it shows comes from whichever
                // IsDone trigger below applies its style.
                var doneIcon = new Label
                {
                    Margin = Device.RuntimePlatform == Device.UWP ? new Thickness(16, 6) : new Thickness(14, 6),
                    FontSize = 24,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                var notDoneTrigger = new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("IsDone"),
                    Value = "false"
                };
                // Styles are read once here, so later changes to these resource entries do not
                // reach rows that are already built.
                notDoneTrigger.Setters.Add(new Setter { Property = VisualElement.StyleProperty, Value = FindResource("IsNotDoneLabelIconStyle") });
                doneIcon.Triggers.Add(notDoneTrigger);
                var doneTrigger = new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("IsDone"),
                    Value = "true"
                };
                doneTrigger.Setters.Add(new Setter { Property = VisualElement.StyleProperty, Value = FindResource("IsDoneLabelIconStyle") });
                doneIcon.Triggers.Add(doneTrigger);
                doneStack.Children.Add(doneIcon);
                itemGrid.Children.Add(doneStack);

                // Stacks group, sort sequence and header text in row 0, column 1; CenterAndExpand
                // centers the block vertically when the star row is taller than its content.
                var headerGrid = new Grid
                {
                    Margin = new Thickness(0, 6, 0, 4),
                    ColumnSpacing = 0d,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    RowSpacing = 0d,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetRow(headerGrid, 0);
                Grid.SetColumn(headerGrid, 1);
                headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var groupLabel = new Label { Style = (Style)FindResource("CheklistFirstLineLabelStyle") };
                Grid.SetRow(groupLabel, 0);
                groupLabel.SetBinding(Label.TextProperty, new Binding("GroupId"));
                headerGrid.Children.Add(groupLabel);

                var sequenceLabel = new Label { Style = (Style)FindResource("CheklistFirstLineLabelStyle") };
                Grid.SetRow(sequenceLabel, 1);
                sequenceLabel.SetBinding(Label.TextProperty, new Binding("SortSequence"));
                headerGrid.Children.Add(sequenceLabel);

                // Long headers wrap by word and stop at three lines.
                var headerLabel = new Label
                {
                    LineBreakMode = LineBreakMode.WordWrap,
                    MaxLines = 3,
                    Style = (Style)FindResource("CheklistFirstLineLabelStyle")
                };
                Grid.SetRow(headerLabel, 2);
                headerLabel.SetBinding(Label.TextProperty, new Binding("HeaderLine"));
                headerGrid.Children.Add(headerLabel);
                itemGrid.Children.Add(headerGrid);

                // Sits in the fixed 40-unit column and is visible only while IsMandatory is true.
                var mandatoryIcon = new Label
                {
                    Margin = Device.RuntimePlatform == Device.UWP ? new Thickness(0, 8, 16, 0) : new Thickness(0, 8, 6, 0),
                    FontSize = (double)FindResource("UsageTypeIconFontSize"),
                    HorizontalOptions = LayoutOptions.End,
                    Style = (Style)FindResource("IconFontLabelStyle"),
                    Text = "\uE645",
                    VerticalOptions = LayoutOptions.Start
                };
                Grid.SetRow(mandatoryIcon, 0);
                Grid.SetColumn(mandatoryIcon, 2);
                mandatoryIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsMandatory"));
                // A dynamic resource, unlike FindResource, keeps following the key, so a theme
                // change at runtime recolors the icon.
                mandatoryIcon.SetDynamicResource(Label.TextColorProperty, "MandatoryValueColor");
                itemGrid.Children.Add(mandatoryIcon);

                var usageTypeIcon = new Label
                {
                    Margin = Device.RuntimePlatform == Device.UWP ? new Thickness(0, 4, 16, 0) : new Thickness(0, 4, 14, 0),
                    FontSize = (double)FindResource("UsageTypeIconFontSize"),
                    HorizontalOptions = LayoutOptions.End,
                    Opacity = 0.8,
                    VerticalOptions = LayoutOptions.Start
                };
                Grid.SetRow(usageTypeIcon, 0);
                Grid.SetColumn(usageTypeIcon, 3);
                // The displayed glyph comes from converting UsageType. The auto width of column 3
                // means it grows or shrinks with that text.
                usageTypeIcon.SetBinding(Label.TextProperty, new Binding("UsageType", converter: (IValueConverter)FindResource("UsageTypeToStringConverter")));
                usageTypeIcon.SetDynamicResource(Label.TextColorProperty, "SecondaryTextColor");
                itemGrid.Children.Add(usageTypeIcon);

                var valueStack = new StackLayout
                {
                    Margin = new Thickness(0, 0, 0, 10),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0d,
                    VerticalOptions = LayoutOptions.StartAndExpand
                };
                // Spans columns 1 and 2 so the value line can run under the mandatory icon, but it
                // stops short of the usage-type column.
                Grid.SetRow(valueStack, 1);
                Grid.SetColumn(valueStack, 1);
                Grid.SetColumnSpan(valueStack, 2);

                // InputTransparent lets taps pass through, so the box only displays IsAccomplished
                // and cannot change it. Three-state lets a null value show as indeterminate.
                var accomplishedCheckBox = new SfCheckBox
                {
                    Margin = new Thickness(0, 0, 5, 0),
                    InputTransparent = true,
                    IsThreeState = true,
                    VerticalOptions = LayoutOptions.Start
                };
                accomplishedCheckBox.SetBinding(ToggleButton.IsCheckedProperty, new Binding("IsAccomplished"));
                // The checkbox only appears for input types that the converter maps to true.
                accomplishedCheckBox.SetBinding(VisualElement.IsVisibleProperty, new Binding("InputType", converter: (IValueConverter)FindResource("CheckListItemTypeToIsBooleanConverter")));
                valueStack.Children.Add(accomplishedCheckBox);

                var noteLabel = new Label
                {
                    MaxLines = (int)FindResource("ChecklistNoteMaxDisplayLines"),
                    Style = (Style)FindResource("CheklistSecondLineLabelStyle")
                };
                noteLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Note", converter: (IValueConverter)FindResource("StringLengthToBoolConverter")));
                // Binding to "." hands the converter the whole item rather than one property, so
                // the text can be built from several fields.
                noteLabel.SetBinding(Label.TextProperty, new Binding(".", converter: (IValueConverter)FindResource("CheckListItemNoteToStringConverter")));
                valueStack.Children.Add(noteLabel);

                var volumeUnitLabel = new Label
                {
                    Margin = new Thickness(10, 0, 0, 0),
                    HorizontalOptions = LayoutOptions.End,
                    Style = (Style)FindResource("CheklistSecondLineLabelStyle")
                };
                // Uses the same Note-based visibility as the note label, so the unit shows and
                // hides together with it.
                volumeUnitLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Note", converter: (IValueConverter)FindResource("StringLengthToBoolConverter")));
                volumeUnitLabel.SetBinding(Label.TextProperty, new Binding("VolumeUnit"));
                valueStack.Children.Add(volumeUnitLabel);
                itemGrid.Children.Add(valueStack);

                var remarkLabel = new Label
                {
                    Margin = new Thickness(0, 0, 0, 10),
                    MaxLines = (int)FindResource("ChecklistNoteMaxDisplayLines"),
                    Style = (Style)FindResource("CheklistSecondLineLabelStyle")
                };
                // Third row under the header, spanning the same two columns as the value line;
                // hidden when the converter maps Remark to false.
                Grid.SetRow(remarkLabel, 2);
                Grid.SetColumn(remarkLabel, 1);
                Grid.SetColumnSpan(remarkLabel, 2);
                remarkLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Remark", converter: (IValueConverter)FindResource("StringLengthToBoolConverter")));
                remarkLabel.SetBinding(Label.TextProperty, new Binding("Remark"));
                itemGrid.Children.Add(remarkLabel);

                var divider = new BoxView { Style = (Style)FindResource("HorizontalDividerStyle") };
                // Fills the 1-unit bottom row across all four columns.
                Grid.SetRow(divider, 3);
                Grid.SetColumn(divider, 0);
                Grid.SetColumnSpan(divider, 4);
                itemGrid.Children.Add(divider);

                return itemGrid;
            }

            /// <summary>
            /// A key found in the view's own Resources wins over an application entry with the same
            /// key. Otherwise the lookup falls through to the application dictionary, which needs
            /// Application.Current to be set.
            /// </summary>
            private object FindResource(string key)
            {
                if (root.Resources != null && root.Resources.TryGetValue(key, out var value))
                {
                    return value;
                }

                return Application.Current.Resources[key];
            }
        }
    }
}
