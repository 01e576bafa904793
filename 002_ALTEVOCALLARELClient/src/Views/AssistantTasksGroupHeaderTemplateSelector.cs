/*
 * Chooses which of two header templates a grouped list shows, based on the grouping mode of the
 * view model bound to the container.
 */
using ALTEVO.CALLAREL.Client.ViewModels;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Views
{
    public class AssistantTasksGroupHeaderTemplateSelector : DataTemplateSelector
    {
        public DataTemplate EmployeeNameHeaderTemplate { get; set; }
        public DataTemplate OrderItemNameHeaderTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Any other binding context, including null, falls through to the order item header.
            if (container.BindingContext is AssistantTaskListViewModel VM && VM.IsGroupedByEmployeeName)
            {
                return EmployeeNameHeaderTemplate;
            }
            return OrderItemNameHeaderTemplate;
        }
    }
}
