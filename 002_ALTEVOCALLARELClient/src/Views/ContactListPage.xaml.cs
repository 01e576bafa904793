/*
 * Routes the hardware back button through the bound view model, going home when it has no task and
 * back otherwise, and passes Prism's Destroy on to the contained content view.
 */
using ALTEVO.CALLAREL.Client.ViewModels;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ContactListPage : ContentPage, IDestructible
{
    ContactListViewModel _pageContext;

    public ContactListPage()
    {
        InitializeComponent();
    }

    protected override bool OnBackButtonPressed()
    {
        _pageContext = BindingContext as ContactListViewModel;

        // A missing view model also takes this branch, but the null-conditional call then does
        // nothing.
        if (_pageContext?.MyTask == null)
        {
            _pageContext?.NavigateHomeCommand.Execute();
        }
        else
        {
            _pageContext.NavigateBackCommand.Execute(null); 
        }

        // Returning true marks the press as handled, so Xamarin.Forms does not also pop the page
        // itself.
        return true;
    }

    public void Destroy()
    {
        contactListContentView.Destroy();
    }
}
