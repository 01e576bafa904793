/*
 * Shows the notes of a task taken from the navigation region's context and lets the user switch
 * between its external and internal note and copy it. OnNavigatedTo stores the task, fills the two
 * note kinds and selects the external one. ToggleNoteCommand then refreshes Note from the
 * selection, and CopyWholeNoteCommand puts the selected note on the clipboard and shows a toast.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.Dialogs;
using ALTEVO.CALLAREL.Client.Services;
using Prism.Commands;
using Prism.Regions.Navigation;
using Xamarin.Essentials.Interfaces;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class NotesViewModel : BaseSfTabViewModel
    {
        private readonly Lazy<IClipboard> _clipboardService;
        private IMyTask _myTaskItem;
        private string _note;
        private ObservableCollectionExt<NoteTypeDescription> _descriptions;
        private NoteTypeDescription _selectedDescription;
        private DelegateCommand _copyNoteCommand;
        private DelegateCommand _toggleNoteCommand;

        public NotesViewModel(BaseServices baseServices, Lazy<IClipboard> clipboardService) : base(baseServices)
        {
            _clipboardService = clipboardService ?? throw new ArgumentNullException(nameof(clipboardService));
        }

        public IMyTask MyTaskItem
        {
            get => _myTaskItem;
            set => SetProperty(ref _myTaskItem, value);
        }

        public string Note
        {
            get => _note;
            set => SetProperty(ref _note, value);
        }

        public ObservableCollectionExt<NoteTypeDescription> Descriptions
        {
            get => _descriptions;
            set => SetProperty(ref _descriptions, value);
        }

        public NoteTypeDescription SelectedDescription
        {
            get => _selectedDescription;
            set => SetProperty(ref _selectedDescription, value);
        }

        /// <summary>
        /// Whether copying is allowed is checked again only when Note raises a change, so it
        /// follows the toggle rather than SelectedDescription directly.
        /// </summary>
        public DelegateCommand CopyWholeNoteCommand =>
            _copyNoteCommand ??
            (_copyNoteCommand = new DelegateCommand(async () => await _CopyNoteCommandExecuteAsync(),
                () => !_GetTaskNote().IsNullOrEmpty()).ObservesProperty(() => Note));

        /// <summary>
        /// Returning null means this tab exposes no load command; data arrives through
        /// OnNavigatedTo instead.
        /// </summary>
        public override DelegateCommand LoadDataCommand => null;

        public DelegateCommand ToggleNoteCommand =>
            _toggleNoteCommand ??
            (_toggleNoteCommand = new DelegateCommand(() => _TogleNoteCommandExecuteAsync()));

        /// <summary>
        /// A null selection counts as external, so only a selection with IsExternal explicitly
        /// false yields InternalNote; with no task the result is null.
        /// </summary>
        private string _GetTaskNote() =>
            MyTaskItem != null
                ? SelectedDescription?.IsExternal != false ? MyTaskItem.Note : MyTaskItem.InternalNote
                : null;

        private string _GetNotePlaceholder() =>
            SelectedDescription?.IsExternal != false
                ? Localizer.GetText("Lbl_NoExternalNote")
                : Localizer.GetText("Lbl_NoInternalNote");

        private async Task _CopyNoteCommandExecuteAsync()
        {
            Logger.LogActivity(AnalyticsName.Command, $"{nameof(NotesViewModel)} - Copy note");

            await _clipboardService.Value.SetTextAsync(_GetTaskNote());
            await ShowToastAsync(Localizer.GetText("Dlg_NoteCopied"), ToastType.Success, 2000);
        }

        private void _TogleNoteCommandExecuteAsync()
        {
            // Only a null note falls back to the placeholder; an empty string is shown as it is.
            Note = _GetTaskNote() ?? _GetNotePlaceholder();
        }

        public override void OnNavigatedTo(INavigationContext navigationContext)
        {
            base.OnNavigatedTo(navigationContext);

            // If the context is not a task, the previous task and note are kept.
            if (navigationContext.NavigationService.Region.Context is IMyTask context)
            {
                MyTaskItem = context;
                Note = MyTaskItem.Note;
            }

            // The list is rebuilt on each navigation, so any earlier selection is lost.
            Descriptions = new ObservableCollectionExt<NoteTypeDescription>
            {
                new NoteTypeDescription() {Name = Localizer.GetText("Lbl_ExternalNote"), IsExternal = true},
                new NoteTypeDescription() {Name = Localizer.GetText("Lbl_InternalNote"), IsExternal = false}
            };

            // Selecting the external entry keeps the selection consistent with Note, which was set
            // from the external note above.
            SelectedDescription = Descriptions.FirstOrDefault(x => x.IsExternal);
        }
    }
}
