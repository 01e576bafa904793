/*
 * Code-behind for a Xamarin.Forms check-list page that, on UWP, forces a relayout and moves input
 * focus when its view model changes. The constructor subscribes to the Prism DataLoadedEvent,
 * which triggers the relayout. The bound CheckListRotatorViewModel is tracked so that Item changes
 * move focus between the note editor and the numeric entry. Destroy ends the subscription and
 * passes destruction on to the view model.
 */
using ALTEVO.CALLAREL.Client.ViewModels;
using Prism.Events;
using Prism.Navigation;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckListRotatorPage : BaseBackNavigationPage, IDestructible
    {
        private CheckListRotatorViewModel _context;
        private readonly PubSubEvent _dataLoadedEvent;
        private readonly SubscriptionToken _dataLoadedToken;

        public CheckListRotatorPage(IEventAggregator eventAggregator)
        {
            InitializeComponent();

            _dataLoadedEvent = eventAggregator.GetEvent<DataLoadedEvent>();
            // The token is kept so that Destroy can remove this exact subscription from the
            // aggregator.
            _dataLoadedToken = _dataLoadedEvent.Subscribe(_LayoutView);
        }

        private void _LayoutView()
        {
            if (Device.RuntimePlatform == Device.UWP)
            {
                // Laying out one unit narrower and then at full width makes the bounds really
                // change, so the content is arranged again after data loads.
                Content.Layout(new Rectangle(0, 0, Content.Width - 1, Content.Height));
                Content.Layout(new Rectangle(0, 0, Content.Width, Content.Height));
            }
        }

        protected override bool OnBackButtonPressed()
        {
            if (_context != null && NeedOverrideSoftBackButton && _context.GoBackCommand.CanExecute())
            {
                _context.GoBackCommand.Execute();
            }
            // Returning true always consumes the hardware back press; the page only goes back
            // through GoBackCommand, and only when that command allows it.
            return true;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (Device.RuntimePlatform == Device.UWP && _context != null)
            {
                // Unhook the previous view model before replacing it, so a stale context no longer
                // drives focus changes on this page.
                _context.PropertyChanged -= BindingContext_PropertyChanged;
            }

            _context = BindingContext as CheckListRotatorViewModel;

            if (Device.RuntimePlatform == Device.UWP && _context != null)
            {
                _context.PropertyChanged += BindingContext_PropertyChanged;
            }
        }

        private void BindingContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(_context.Item))
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // The short delay gives the bound controls time to update for the new item
                    // before focus moves.
                    await Task.Delay(50);
                    // Read the context again after the delay, since it or its Item may have
                    // changed or become null in the meantime.
                    if (_context?.Item != null)
                    {
                        switch (_context.Item.InputType)
                        {
                            // Boolean and Text items both focus the note editor; any other input
                            // type leaves focus unchanged.
                            case WELDAVIK.DataModel.Enums.Confirmation.IndmChecklistItemType.Boolean:
                            case WELDAVIK.DataModel.Enums.Confirmation.IndmChecklistItemType.Text:
                                {
                                    CustomNumericEntry.Unfocus();
                                    NoteEditor.Focus();
                                    break;
                                }
                            case WELDAVIK.DataModel.Enums.Confirmation.IndmChecklistItemType.Numeric:
                                {
                                    NoteEditor.Unfocus();
                                    CustomNumericEntry.Focus();
                                    break;
                                }
                        }
                    }
                });
            }
        }

        public void Destroy()
        {
            _dataLoadedEvent.Unsubscribe(_dataLoadedToken);
            // Destruction is passed on only when the view model implements IDestructible.
            if (BindingContext is IDestructible destroyableVm)
                destroyableVm.Destroy();
        }
    }
}
