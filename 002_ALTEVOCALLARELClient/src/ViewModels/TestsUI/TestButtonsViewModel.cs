/*
 * Test screen for command enablement. Clicking a button bound to ButtonCommand disables that
 * command for four seconds while progress is appended to a running text log, and
 * ButtonDisabledCommand can never execute. Both commands take the button's text as their
 * parameter.
 */
using System;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Services;
using Prism.Commands;
using Prism.Navigation;

namespace ALTEVO.CALLAREL.Client.ViewModels.TestsUI
{
    public class TestButtonsViewModel : BaseViewModel
    {
        DelegateCommand<object> _buttonCommand;
        DelegateCommand<object> _buttonDisabledCommand;
        string _infoActionText = string.Empty;
        /// <summary>
        /// Starts true, so ButtonCommand is enabled when the page loads.
        /// </summary>
        bool _canExecuteButtonCommand = true;

        public TestButtonsViewModel(BaseServices baseServices) : base(baseServices)
        {
        }

        public string InfoActionText
        {
            get { return _infoActionText; }
            set { SetProperty(ref _infoActionText, value); }
        }

        public bool CanExecuteButtonDisabledCommand => false;

        public bool CanExecuteButtonCommand
        {
            get { return _canExecuteButtonCommand; }
            set { SetProperty(ref _canExecuteButtonCommand, value); }
        }

        public DelegateCommand<object> ButtonCommand
        {
            get
            {
                return _buttonCommand ??
                    (_buttonCommand = new DelegateCommand<object>(async (option) =>
                    {
                        await _ButtonCommandExecute(option);
                    }).ObservesCanExecute(() => CanExecuteButtonCommand));
            }
        }

        public DelegateCommand<object> ButtonDisabledCommand
        {
            get
            {
                return _buttonDisabledCommand ??
                    (_buttonDisabledCommand = new DelegateCommand<object>(async (option) =>
                    {
                        await _ButtonDisabledCommandExecute(option);
                    }).ObservesCanExecute(() => CanExecuteButtonDisabledCommand));
            }
        }

        private async Task _ButtonCommandExecute(object buttonText)
        {
            CanExecuteButtonCommand = false;
            // The parameter is cast to string: a non-string parameter throws InvalidCastException,
            // while null adds nothing to the text.
            InfoActionText = InfoActionText + Environment.NewLine + (string)buttonText + " clicked and started and blocking other buttons ....";

            // The busy text is the whole log so far, not only this click.
            SetIsBusy(InfoActionText);

            await Task.Delay(4000);

            CanExecuteButtonCommand = true;
            InfoActionText = InfoActionText + Environment.NewLine + (string)buttonText + " ended.";

            SetIsNotBusy();
        }

        private Task _ButtonDisabledCommandExecute(object buttonText)
        {
            InfoActionText = InfoActionText + Environment.NewLine + (string)buttonText + " disabled button clicked";
            return Task.CompletedTask;
        }
    }
}
