#pragma warning disable RCS1213, IDE1006, RCS1090, *

namespace ALTEVO.CALLAREL.Client.Views
{
    using Newtonsoft.Json;
    using WELDAVIK.CALLAREL.DataModel;
    using Essential.SFCalendar;
    using FluentResults;
    using global::ALTEVO.CALLAREL.Client.Constants;
    using global::ALTEVO.CALLAREL.Client.Models;
    using global::ALTEVO.CALLAREL.Client.ViewModels;
    using Prism.Navigation;
    using System.Runtime.CompilerServices;
    using Syncfusion.SfCalendar.XForms;
    using Syncfusion.ListView.XForms;
    using Syncfusion.SfNumericTextBox.XForms;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    /// <summary>
    /// Represents the ProtocolListContentView control.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProtocolListContentView : ContentView, IDestructible
    {

    }
}
