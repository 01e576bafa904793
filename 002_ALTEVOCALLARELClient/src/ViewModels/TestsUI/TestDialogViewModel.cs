/*
 * Test screen for the app's dialogs, popups and toasts. DisplayDialogCommand takes an optional int
 * chosen by the view and switches on it to show one sample; null or an unmatched value shows
 * nothing. Toast samples use Duration, converted to int, as their fade-out duration. Popup samples
 * wait until the popup closes before the command finishes.
 */
using System;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Models.Dialogs;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.Views.Popups;
using Prism.Commands;
using Rg.Plugins.Popup.Services;

namespace ALTEVO.CALLAREL.Client.ViewModels.TestsUI
{
    public class TestDialogViewModel : BaseViewModel
    {
        DelegateCommand<int?> _displayDialogCommand;

        /// <summary>
        /// Converted with Convert.ToInt32 at each use, which rounds to the nearest integer with
        /// ties to even (2500.5 becomes 2500, 2501.5 becomes 2502) and throws OverflowException
        /// outside the int range.
        /// </summary>
        decimal _duration =  2500;

        public TestDialogViewModel(BaseServices baseServices) : base(baseServices)
        {
        }

        public decimal Duration
        {
            get { return _duration; }
            set { SetProperty(ref _duration, value); }
        }

        public DelegateCommand<int?> DisplayDialogCommand
        {
            get
            {
                return _displayDialogCommand ??
                    (_displayDialogCommand = new DelegateCommand<int?>(async (option) =>
                    {
                        await _DisplayDialogCommandExecute(option);
                    }));
            }
        }

        private async Task _DisplayDialogCommandExecute(int? option)
        {
            // The values are not consecutive: 111, 44 and 77 sit beside 1, 4 and 7 as variants of
            // the same kind of sample.
            switch (option)
            {
                case 1:
                    await ShowInfoAsync("This is information dialog. It can contain some info for the user.", "Title of information dialog");
                    break;
                case 111:
                    await ShowSuccessAsync("Operation was successfull. We created 2 new amazing records for you.");
                    break;
                case 2:
                    await ShowWarningAsync("Sample of warning dialog. It shows warning to the user.", "Title of warning dialog");
                    break;
                case 3:
                    await ShowErrorAsync("This is very ugly error. This is some test error to show visual of the dialog.",
                                        "Title of ERROR dialog");
                    break;
                case 4:
                    // The exception is only constructed, never thrown, and is handed to the
                    // exception dialog with 400 as its actual value.
                    ArgumentOutOfRangeException exc = new ArgumentOutOfRangeException("someParameterName", 400, "Parameter out of range exception!");
                    await ShowExceptionAsync(exc, "Title of Exception dialog");
                    break;
                case 44:
                    // The message dialog is awaited first, and its bool result picks the toast
                    // text: "DO IT clicked" on confirm, otherwise "Not now clicked".
                    await ToastPopupView.Show(new ToastConfig(await ShowMsgDialogAsync(MsgDialogType.Warning, "Some title for action", "We need something to confirm before continue...", "Do it", "Not now") ? "DO IT clicked" : "Not now clicked", ToastType.Info).WithFadeOutDuration(Convert.ToInt32(Duration)));
                    break;
                case 5:
                    {
                        // No title is set, so this popup shows only a message and an OK label.
                        var config = new AlertDialogConfig()
                        {
                            Message = "Really delete this dialog?",
                            OkLabel = "DELETE"
                        };

                        AlertDialogPopupView popup = new AlertDialogPopupView(config);
                        await PopupNavigation.Instance.PushAsync(popup);
                        // Awaiting PopupClosedTask keeps the command running until the popup is
                        // dismissed.
                        await popup.PopupClosedTask;
                    }
                    break;
                case 6:
                    {
                        // Sets a title but no CancelLabel.
                        var config = new AlertDialogConfig()
                        {
                            Title = "Some dialog title",
                            Message = "You have tolike dialog without cancel button.",
                            OkLabel = "YES"
                        };

                        AlertDialogPopupView popup = new AlertDialogPopupView(config);
                        await PopupNavigation.Instance.PushAsync(popup);
                        await popup.PopupClosedTask;
                    }
                    break;
                case 7:
                    {
                        // Sets both labels along with a long message.
                        var config = new AlertDialogConfig()
                        {
                            Title = "Long dialog",
                            Message = "This is very long text for testing A B C D E F G H I J K L M N O P Q R S T U V W X Y Z",
                            OkLabel = "ACCEPT",
                            CancelLabel = "CANCEL"
                        };

                        AlertDialogPopupView popup = new AlertDialogPopupView(config);
                        await PopupNavigation.Instance.PushAsync(popup);
                        await popup.PopupClosedTask;
                    }
                    break;
                case 77:
                    {
                        // The toast appears only when the check passes; otherwise this case does
                        // nothing more.
                        if (await IsOnlineAsync("We need internet connection to process it sucessfully."))
                        {
                            await ToastPopupView.Show(new ToastConfig("You are online", ToastType.Success).WithFadeOutDuration(Convert.ToInt32(Duration)));
                        }
                    }
                    break;
                case 8:
                    await ToastPopupView.Show(new ToastConfig("Operation info", ToastType.Info).WithFadeOutDuration(Convert.ToInt32(Duration)));
                    break;
                case 9:
                    await ToastPopupView.Show(new ToastConfig("Operation success", ToastType.Success).WithFadeOutDuration(Convert.ToInt32(Duration)));
                    break;
                case 10:
                    await ToastPopupView.Show(new ToastConfig("Operation warning", ToastType.Warning).WithFadeOutDuration(Convert.ToInt32(Duration)));
                    break;
                case 11:
                    await ToastPopupView.Show(new ToastConfig("Operation ERROR", ToastType.Error).WithFadeOutDuration(Convert.ToInt32(Duration)));
                    break;
                case 12:
                    {
                        // The icon and colours are set on the config returned by
                        // WithFadeOutDuration before it is shown.
                        var cfg = new ToastConfig("Custom toast", ToastType.Custom).WithFadeOutDuration(Convert.ToInt32(Duration));
                        cfg.Icon = "\uE87C";
                        cfg.BackgroundColor = Xamarin.Forms.Color.Pink;
                        cfg.TextColor = Xamarin.Forms.Color.Black;

                        await ToastPopupView.Show(cfg);
                    }
                    break;
                case 13:
                    // Long-text variant of the info toast.
                    await ToastPopupView.Show(new ToastConfig("This is very long text for testing A B C D E F G H I J K L M N O P Q R S T U V W X Y Z", ToastType.Info).WithFadeOutDuration(Convert.ToInt32(Duration)));
                    break;
            }
        }
    }
}
