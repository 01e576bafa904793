/*
 * Chooses the group header template for a stocklist list, using the task header when the
 * container's StocklistViewModel is grouped by task and the assembly-date header otherwise.
 */
using Xamarin.Forms;
using ALTEVO.CALLAREL.Client.ViewModels;

namespace ALTEVO.CALLAREL.Client.Views
{
    public class StocklistGroupHeaderTemplateSelector : DataTemplateSelector
    {
        public DataTemplate AssemblyDateHeaderTemplate { get; set; }
        public DataTemplate MyTaskHeaderTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // The item is ignored, so any other binding context falls to the assembly-date
            // template.
            if (container.BindingContext is StocklistViewModel stocklistViewModel && stocklistViewModel.IsGroupedByMyTask)
            {
                return MyTaskHeaderTemplate;
            }
            else
            {
                return AssemblyDateHeaderTemplate;
            }
        }
    }
}
