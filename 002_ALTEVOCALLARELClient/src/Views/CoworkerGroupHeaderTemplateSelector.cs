/*
 * Chooses the header template for each group in a Syncfusion grouped list, so that level-2 group
 * headers use ResourceTemplate and every other level uses EmployeeTemplate.
 */
using Syncfusion.DataSource.Extensions;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Views
{
    public class CoworkerGroupHeaderTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Both templates are set from outside; an unset one is returned as null.
        /// </summary>
        public DataTemplate EmployeeTemplate { get; set; }
        public DataTemplate ResourceTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var emp = item as GroupResult;
            // Only the exact level 2 selects ResourceTemplate.
            if (emp.Level == 2)
            {
                return ResourceTemplate;
            }
            else
            {
                return EmployeeTemplate;
            }


        }


    }
}
