/*
 * Shows a note passed in through navigation and lets the user copy it to the clipboard, confirming
 * with a success toast. OnNavigatedTo fills Note from the navigation parameter, and the copy
 * command is enabled only while Note is non-empty.
 */
using ALTEVO.CALLAREL.Client.Models.Dialogs;
using ALTEVO.CALLAREL.Client.Navigation;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.ViewModels.Popups;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials.Interfaces;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class NotePageViewModel : BaseViewModel
    {
        /// <summary>
        /// Held as Lazy, so the clipboard service is resolved only when the first copy runs.
        /// </summary>
        private readonly Lazy<IClipboard> _clipboardService;

        public NotePageViewModel(BaseServices baseServices, Lazy<IClipboard> clipboardService)
            : base(baseServices)
        {
            _clipboardService = clipboardService ?? throw new ArgumentNullException(nameof(clipboardService));
        }

        private string _note;
        public string Note
        {
            get => _note;
            set => SetProperty(ref _note, value);
        }

        private DelegateCommand _copyNoteCommand;
        /// <summary>
        /// Built once on first access. ObservesProperty re-runs the can-execute check whenever Note
        /// changes, so setting Note from navigation enables the command with no extra call.
        /// </summary>
        public DelegateCommand CopyNoteCommand =>
            _copyNoteCommand ?? (_copyNoteCommand = new DelegateCommand(async () =>
                                 await _CopyNoteCommandExecuteAsync(), () => !string.IsNullOrEmpty(Note)).ObservesProperty(() => Note));

        private async Task _CopyNoteCommandExecuteAsync()
        {
            await _clipboardService.Value.SetTextAsync(Note);
            // The toast follows SetTextAsync, so it appears only after the text has been written;
            // if that call throws, no toast is shown.
            await ShowToastAsync(Localizer.GetText("Dlg_NoteCopied"), ToastType.Success);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            // If the key is absent, Note keeps its previous value.
            if (parameters.ContainsKey(NavigationParameterKey.Note))
            {
                Note = parameters[NavigationParameterKey.Note].ToString();
            }
        }
    }
}
