/*
 * Chooses a header template for each group in a grouped list, using the type-of-change template
 * for second-level groups and the version template otherwise.
 */
using Syncfusion.DataSource.Extensions;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Views
{
    public class VersionInfoGroupHeaderTemplateSelector : DataTemplateSelector
    {
        public DataTemplate VersionTemplate { get; set; }
        public DataTemplate TypeOfChangeTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Only level 2 matches, so level 1 and any deeper level fall through to the version
            // template.
            if ((item as GroupResult).Level == 2) return TypeOfChangeTemplate;

            return VersionTemplate;
        }
    }
}
