using Syncfusion.ListView.XForms;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
#if MERGED_ALT_ListActionBar_BindableProperties
using static ALTEVO.CALLAREL.Client.Utils.ViewUtils;
#endif
using SelectionMode = Syncfusion.ListView.XForms.SelectionMode;

namespace ALTEVO.CALLAREL.Client.Views.CustomControls
{
    public partial class ListActionBar : ContentView
    {
        /// <summary>
        /// Each property is registered under its nameof wrapper name; a binding resolves by that
        /// name, so renaming a wrapper also renames the binding key.
        /// </summary>
        public static BindableProperty InfoTextProperty = BindableProperty.Create(nameof(InfoText), typeof(string), typeof(ListActionBar), default(string), BindingMode.OneWay);

        public static BindableProperty SearchPlaceholderProperty = BindableProperty.Create(nameof(SearchPlaceholder), typeof(string), typeof(ListActionBar), default(string), BindingMode.OneWay);

        /// <summary>
        /// TwoWay so text typed into the bar is pushed back to the bound source; the page and the
        /// bar stay in step on one value.
        /// </summary>
        public static BindableProperty SearchTextProperty = BindableProperty.Create(nameof(SearchText), typeof(string), typeof(ListActionBar), default(string), BindingMode.TwoWay);

        /// <summary>
        /// The alias above makes this Syncfusion's SelectionMode rather than the Xamarin.Forms type
        /// of the same name. TwoWay lets a mode change made inside the bar flow back to the bound
        /// source.
        /// </summary>
        public static BindableProperty SelectionModeProperty = BindableProperty.Create(nameof(SelectionMode), typeof(SelectionMode), typeof(ListActionBar), default(SelectionMode), BindingMode.TwoWay);

        /// <summary>
        /// All command properties are OneWay and default to null; the source supplies them and the
        /// bar only reads them.
        /// </summary>
        public static BindableProperty SearchCommandProperty = BindableProperty.Create(nameof(SearchCommand), typeof(ICommand), typeof(ListActionBar), default(ICommand), BindingMode.OneWay);

        public static BindableProperty SortCommandProperty = BindableProperty.Create(nameof(SortCommand), typeof(ICommand), typeof(ListActionBar), default(ICommand), BindingMode.OneWay);

        /// <summary>
        /// Defaults to false, so the sort indicator stays off until the source reports an active
        /// sort.
        /// </summary>
        public static BindableProperty IsSortActiveProperty = BindableProperty.Create(nameof(IsSortActive), typeof(bool), typeof(ListActionBar), default(bool), BindingMode.OneWay);

        public static BindableProperty FilterCommandProperty = BindableProperty.Create(nameof(FilterCommand), typeof(ICommand), typeof(ListActionBar), default(ICommand), BindingMode.OneWay);

        /// <summary>
        /// Same rule as IsSortActive: false until the source reports an active filter.
        /// </summary>
        public static BindableProperty IsFilterActiveProperty = BindableProperty.Create(nameof(IsFilterActive), typeof(bool), typeof(ListActionBar), default(bool), BindingMode.OneWay);

        public static BindableProperty SwitchGroupingCommandProperty = BindableProperty.Create(nameof(SwitchGroupingCommand), typeof(ICommand), typeof(ListActionBar), default(ICommand), BindingMode.OneWay);

        public static BindableProperty SwitchViewCommandProperty = BindableProperty.Create(nameof(SwitchViewCommand), typeof(ICommand), typeof(ListActionBar), default(ICommand), BindingMode.OneWay);

        public static BindableProperty ExpandCollapseCommandProperty = BindableProperty.Create(nameof(ExpandCollapseCommand), typeof(ICommand), typeof(ListActionBar), default(ICommand), BindingMode.OneWay);

        public static BindableProperty SelectAllCommandProperty = BindableProperty.Create(nameof(SelectAllCommand), typeof(ICommand), typeof(ListActionBar), default(ICommand), BindingMode.OneWay);

        public static BindableProperty UnselectAllCommandProperty = BindableProperty.Create(nameof(UnselectAllCommand), typeof(ICommand), typeof(ListActionBar), default(ICommand), BindingMode.OneWay);

        public static BindableProperty SelectionCloseCommandProperty = BindableProperty.Create(nameof(SelectionCloseCommand), typeof(ICommand), typeof(ListActionBar), default(ICommand), BindingMode.OneWay);

        public static BindableProperty ReorderingOpenCommandProperty = BindableProperty.Create(nameof(ReorderingOpenCommand), typeof(ICommand), typeof(ListActionBar), default(ICommand), BindingMode.OneWay);

        public static BindableProperty ReorderingCloseCommandProperty = BindableProperty.Create(nameof(ReorderingCloseCommand), typeof(ICommand), typeof(ListActionBar), default(ICommand), BindingMode.OneWay);

        public static BindableProperty ReorderingAcceptCommandProperty = BindableProperty.Create(nameof(ReorderingAcceptCommand), typeof(ICommand), typeof(ListActionBar), default(ICommand), BindingMode.OneWay);
    }
}
