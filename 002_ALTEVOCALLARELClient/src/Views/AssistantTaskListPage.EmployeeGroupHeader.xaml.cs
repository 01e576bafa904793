/*
 * Builds, in code, the group header cell for an employee-grouped task list: a two-row grid with an
 * expand/collapse icon and the group title in a 47-unit row, and a 1-unit divider below. Styles
 * and converters are looked up by key, first in the page's resources and then in the
 * application's.
 */
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    public partial class AssistantTaskListPage : ContentPage, IDestructible
    {
        /// <summary>
        /// Each call returns a new ViewCell, whose bindings resolve against the group object the
        /// list sets as its BindingContext.
        /// </summary>
        private ViewCell LoadEmployeeGroupHeaderTemplate()
        {
            var expandIcon = new Label
            {
                FontSize = 24,
                HorizontalOptions = LayoutOptions.Start,
                Style = (Style)GetStaticResource("IconFontLabelStyle")
            };
            // The glyph is derived from the group's IsExpand value by the converter.
            expandIcon.SetBinding(Label.TextProperty,
                new Binding("IsExpand", converter: (IValueConverter)GetStaticResource("IsExpandToIconFontConverter")));

            var groupTitle = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            // Binding to "." hands the whole group object to the converter, with "EmployeeName" as
            // the parameter.
            groupTitle.SetBinding(Label.TextProperty,
                new Binding(".",
                    converter: (IValueConverter)GetStaticResource("AssistantTasksListGroupConverter"),
                    converterParameter: "EmployeeName"));
            // A dynamic resource lets a later change to PrimaryColor restyle cells that already
            // exist.
            groupTitle.SetDynamicResource(Label.TextColorProperty, "PrimaryColor");

            var header = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal
            };
            header.Children.Add(expandIcon);
            header.Children.Add(groupTitle);
            Grid.SetRow(header, 0);

            var divider = new BoxView
            {
                Style = (Style)GetStaticResource("HorizontalDividerStyle"),
                VerticalOptions = LayoutOptions.End
            };
            // The divider sits in the 1-unit second row, under the 47-unit header row.
            Grid.SetRow(divider, 1);

            var grid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = 47 },
                    new RowDefinition { Height = 1 }
                }
            };
            grid.Children.Add(header);
            grid.Children.Add(divider);

            return new ViewCell { View = grid };
        }

        private object GetStaticResource(string key)
        {
            // A page resource wins over an application resource with the same key. A key found in
            // neither returns null, which the casts above pass through as no style or no
            // converter.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;

            var appResources = Application.Current?.Resources;
            if (appResources != null && appResources.TryGetValue(key, out value))
                return value;

            return null;
        }
    }
}
