/*
 * Code-behind for a content view whose layout comes from compiled XAML; its constructor adds no
 * behavior beyond loading it.
 */
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyTaskInfoBar : ContentView
    {
        public MyTaskInfoBar()
        {
            // Builds the controls declared in the XAML; named elements stay unset until this call
            // runs.
            InitializeComponent();
        }        
    }
}
