/*
 * Supplies a compiled-XAML view cell for list group headers, plus a selector that shows either
 * this full header or an empty header for each group, depending on whether the group key has
 * visible text.
 */
using Syncfusion.DataSource.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuGroupHeaderFull : ViewCell
    {
        public MenuGroupHeaderFull()
        {
            InitializeComponent();
        }
    }
    
    internal class SfListViewGroupHeaderTemplateSelector : DataTemplateSelector
    {
        private readonly DataTemplate _fullHeaderTemplate;
        private readonly DataTemplate _emptyHeaderTemplate;
        /// <summary>
        /// Both templates are built once here and reused for every item.
        /// </summary>
        public SfListViewGroupHeaderTemplateSelector()
        {
            _emptyHeaderTemplate = new DataTemplate(typeof(MenuGroupHeaderEmpty));
            _fullHeaderTemplate = new DataTemplate(typeof(MenuGroupHeaderFull));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // A non-GroupResult item, a null key, or a key whose text is blank (such as "  ") gets
            // the empty header.
            return string.IsNullOrWhiteSpace((item as GroupResult)?.Key?.ToString())
                ? _emptyHeaderTemplate
                : _fullHeaderTemplate;
        }
    }
}
