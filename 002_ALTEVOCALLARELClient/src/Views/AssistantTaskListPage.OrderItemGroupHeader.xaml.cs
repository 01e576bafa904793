/*
 * Builds the task list page's data templates in code. The group header is a ViewCell: an
 * expand/collapse icon and a bold group title sit in a 47-unit row above a 1-unit divider. Task
 * cards come from AssistantListContentView's own loader. The header template gets the page as its
 * parent, so resource keys are looked up in the page's resources first and then in the
 * application's.
 */
using Prism.Navigation;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Views {
    
    
    public partial class AssistantTaskListPage : ContentPage, IDestructible {

        private object LoadOrderItemNameGroupHeaderTemplate() {
            // Passing the page lets FindResource find keys defined on this page before it falls
            // back to application resources.
            return new GroupHeaderTemplate { parentValues = new object[] { this } }.LoadDataTemplate();
        }

        private object LoadAssistantTaskItemTemplate() {
            return new AssistantListContentView.TaskCardTemplateLoader().LoadDataTemplate();
        }
        
        private sealed partial class GroupHeaderTemplate {

            internal object[] parentValues;
            
            internal object LoadDataTemplate() {
                var iconLabel = new Label();
                iconLabel.FontSize = 24;
                iconLabel.HorizontalOptions = LayoutOptions.Start;
                iconLabel.Style = (Style)FindResource("IconFontLabelStyle");
                // The icon text follows the group's IsExpand value, which the converter turns into
                // an icon-font glyph.
                iconLabel.SetBinding(Label.TextProperty, new Binding("IsExpand", converter: (IValueConverter)FindResource("IsExpandToIconFontConverter")));

                var groupLabel = new Label();
                groupLabel.FontAttributes = FontAttributes.Bold;
                groupLabel.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
                groupLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
                // Binds to the whole group object; the converter parameter tells the converter
                // which field to use for the title.
                groupLabel.SetBinding(Label.TextProperty, new Binding(".", converter: (IValueConverter)FindResource("AssistantTasksListGroupConverter"), converterParameter: "OrderItemName"));
                // A dynamic resource, so the text color changes if PrimaryColor is replaced at
                // runtime.
                groupLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryColor");
                groupLabel.VerticalTextAlignment = TextAlignment.Center;

                var headerLayout = new StackLayout();
                Grid.SetRow(headerLayout, 0);
                headerLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
                headerLayout.Orientation = StackOrientation.Horizontal;
                headerLayout.Children.Add(iconLabel);
                headerLayout.Children.Add(groupLabel);

                var divider = new BoxView();
                Grid.SetRow(divider, 1);
                divider.Style = (Style)FindResource("HorizontalDividerStyle");
                divider.VerticalOptions = LayoutOptions.End;

                var grid = new Grid();
                // Row heights match the SetRow calls: row 0 holds the header and row 1 the divider
                // line.
                grid.RowDefinitions = new RowDefinitionCollection {
                    new RowDefinition { Height = 47 },
                    new RowDefinition { Height = 1 }
                };
                grid.Children.Add(headerLayout);
                grid.Children.Add(divider);

                var viewCell = new ViewCell();
                viewCell.View = grid;
                return viewCell;
            }

            /// <summary>
            /// Checks each parent's Resources in array order and skips parents that are not
            /// VisualElements. It then checks application resources. If no dictionary has the key,
            /// it returns null, and the callers' casts pass that null on.
            /// </summary>
            private object FindResource(string key) {
                if (parentValues != null) {
                    foreach (var parent in parentValues) {
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value)) {
                            return value;
                        }
                    }
                }
                if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue)) {
                    return appValue;
                }
                return null;
            }
        }
    }
}
