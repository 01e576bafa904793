/*
 * Partial Xamarin.Forms page, compiled from XAML and destroyable by Prism, whose constructor
 * builds its layout.
 */
using ALTEVO.CALLAREL.Client.ViewModels.MyTask;
using ALTEVO.CALLAREL.Client.Views.Common;
using Prism;
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyTaskListPage : ContentPage, IDestructible
    {
        #region Ctor
        public MyTaskListPage()
        {
            // Creates the XAML-declared elements; named controls stay null until this returns.
            InitializeComponent();
        }
        #endregion
    }
}
