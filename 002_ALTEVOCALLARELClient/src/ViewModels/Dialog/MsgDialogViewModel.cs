/*
 * Drives a message dialog whose header text, icon and gradient colors depend on the message type.
 * OnDialogOpened takes a MsgDialogParams and switches it to the Exception type when it carries an
 * exception. It then sets the button labels, builds the header through _SetHeader and raises
 * IsReportCommandVisible, which is computed and does not notify by itself. For exception messages,
 * the report command composes an email with the title, message and exception text through the
 * lazily resolved email service. OK and cancel close with true or false; CanCloseDialog lets a
 * close through only after a button tap or the self-close taken when no parameters arrive.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Models.Dialogs;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.Styles;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using System;
using System.Text;
using System.Threading.Tasks;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Essentials;
using Xamarin.Essentials.Interfaces;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.ViewModels.Dialog
{
    public class MsgDialogViewModel : BindableBase, IDialogAware
    {
        /// <summary>
        /// Read by CanCloseDialog; it stays false from open until a button tap or the self-close.
        /// </summary>
        private bool _isClosedByButton;

		private MsgDialogParams infoParams;
        private string _headerText;
        private string _headerIcon;
        /// <summary>
        /// Transparent keeps the header background invisible until _SetHeader runs. The default
        /// branch there does not touch the colors, so an unmatched type keeps whatever colors are
        /// current.
        /// </summary>
        private Color _headerStartColor = Color.Transparent;
        private Color _headerEndColor = Color.Transparent;
        private string _okLabel;
        private string _cancelLabel;
        private DelegateCommand _reportCommand;
    

        /// <summary>
        /// Lazy, so the email service is only created when a report is actually composed.
        /// </summary>
        private Lazy<IEmail> EmailService { get; }
        private ILocalizer Localizer { get; }

        #region Constructors

        public MsgDialogViewModel(BaseServices baseServices, Lazy<IEmail> emailService)
        {
            _ = Ensure.NotNull(emailService);
            EmailService = emailService;
            Localizer = baseServices.Localizer;
        }

        #endregion

        #region Properties

        public MsgDialogParams InfoParams 
        { 
            get { return infoParams; } 
            set => SetProperty(ref infoParams, value); 
        }

        public string HeaderText { get => _headerText; set => SetProperty(ref _headerText, value); }
        public string HeaderIcon { get => _headerIcon; set => SetProperty(ref _headerIcon, value); }
        public Color HeaderStartColor { get => _headerStartColor; set => SetProperty(ref _headerStartColor, value); }
        public Color HeaderEndColor { get => _headerEndColor; set => SetProperty(ref _headerEndColor, value); }
        /// <summary>
        /// Computed from InfoParams without a backing field, so it raises no change notice;
        /// OnDialogOpened raises it after InfoParams is set.
        /// </summary>
        public bool IsReportCommandVisible => InfoParams?.MessageType == MsgDialogType.Exception;
        public string OkLabel { get => _okLabel; set => SetProperty(ref _okLabel, value); }
        public string CancelLabel { get => _cancelLabel; set => SetProperty(ref _cancelLabel, value); }

        #endregion

        #region Commands

        /// <summary>
        /// Built once and cached. Its async lambda catches every exception from composing the
        /// report, so a failure ends inside the command instead of leaving it.
        /// </summary>
        public DelegateCommand ReportCommand => _reportCommand ?? (_reportCommand = new DelegateCommand(async () =>
        {
            try
            {
                await _ReportCommandExecute();
            }
            catch (Exception)
            {
            }
        }));
        public DelegateCommand SubmitCommand => new DelegateCommand(OnSubmitTapped);
        public DelegateCommand CancelCommand => new DelegateCommand(OnCancelTapped);

        private void OnCancelTapped()
        {
            _isClosedByButton = true;
            RequestClose?.Invoke(new DialogParameters { false });
        }

        private void OnSubmitTapped()
        {
            _isClosedByButton = true;
            RequestClose?.Invoke(new DialogParameters { true });
        }

        /// <summary>
        /// Acts only for the Exception type. If the type is Exception but no exception object is
        /// attached, the body stays empty and the mail composer still opens.
        /// </summary>
        private async Task _ReportCommandExecute()
        {
            if (InfoParams.MessageType == MsgDialogType.Exception)
            {
                StringBuilder sb = new StringBuilder();

                if (InfoParams.Exception != null)
                {
                    // Uses the backing field, which holds the same object as InfoParams. The body
                    // is title, message, exception type name, then the full exception text, each
                    // on its own line.
                    sb.Append(infoParams.Title);
                    sb.AppendLine();
                    sb.AppendLine(infoParams.Message);
                    sb.Append(infoParams.Exception.GetType().Name);
                    sb.AppendLine();
                    sb.Append(infoParams.Exception.ToString());
                    sb.AppendLine();
                }
                
                EmailMessage message = new EmailMessage();
                message.Subject = "CALLAREL Exception report";
                message.Body = sb.ToString();
                // Reading Value creates the service on first use; ComposeAsync opens the platform
                // mail composer with the prepared subject and body.
                await EmailService.Value.ComposeAsync(message);
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Maps the message type to the header. Exception and Error share the error text, icon and
        /// colors. Each color is looked up by resource key with Transparent passed as the fallback.
        /// </summary>
        private void _SetHeader()
        {
            switch (InfoParams.MessageType)
            {
                case MsgDialogType.Exception:
                case MsgDialogType.Error:
                    HeaderText = Localizer.GetText("Dlg_Error");
                    HeaderIcon = "\uE99A";
                    HeaderStartColor = StyleHelper.TryGetResourceValue("ErrorDialogHeaderStartColor", Color.Transparent);
                    HeaderEndColor = StyleHelper.TryGetResourceValue("ErrorDialogHeaderEndColor", Color.Transparent);
                    break;

                case MsgDialogType.Info:
                    HeaderText = Localizer.GetText("Dlg_Info");
                    HeaderIcon = "\uE88F";
                    HeaderStartColor = StyleHelper.TryGetResourceValue("InfoDialogHeaderStartColor", Color.Transparent);
                    HeaderEndColor = StyleHelper.TryGetResourceValue("InfoDialogHeaderEndColor", Color.Transparent);
                    break;

                case MsgDialogType.Warning:
                    HeaderText = Localizer.GetText("Dlg_Warning");
                    HeaderIcon = "\uE8B2";
                    HeaderStartColor = StyleHelper.TryGetResourceValue("WarningDialogHeaderStartColor", Color.Transparent);
                    HeaderEndColor = StyleHelper.TryGetResourceValue("WarningDialogHeaderEndColor", Color.Transparent);
                    break;

                case MsgDialogType.Success:
                    HeaderText = Localizer.GetText("Dlg_Success");
                    HeaderIcon = "\uE876";
                    HeaderStartColor = StyleHelper.TryGetResourceValue("SuccessDialogHeaderStartColor", Color.Transparent);
                    HeaderEndColor = StyleHelper.TryGetResourceValue("SuccessDialogHeaderEndColor", Color.Transparent);
                    break;
                // Clears text and icon only; the colors from a previous showing or the Transparent
                // defaults remain.
                default:
                    HeaderText = string.Empty;
                    HeaderIcon = string.Empty;
                    break;
            }
        }
        #endregion

        #region IDestructible Support

        public event Action<IDialogParameters> RequestClose;

        public bool CanCloseDialog()
        {
            return _isClosedByButton;
        }

        public void OnDialogClosed()
        {

        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            // Reset on each open so an earlier permitted close does not carry over.
            _isClosedByButton = false;
            var infoParams = parameters?.GetParameterValue<MsgDialogParams>();

            if (infoParams != null)
            {
                InfoParams = infoParams;

                // An attached exception overrides the caller's type, so the header and report
                // button take the exception form; this changes the caller's params object itself.
                if (InfoParams.Exception != null)
                {
                    InfoParams.MessageType = MsgDialogType.Exception;
                }

                // OK falls back to the localized "Btn_OK" text, while the cancel label stays null
                // when none is given.
                OkLabel = InfoParams?.OkLabel ?? Localizer.GetText("Btn_OK");
                CancelLabel = InfoParams?.CancelLabel;

                // Runs after the type promotion above so the header reflects the final type.
                _SetHeader();
                RaisePropertyChanged(nameof(IsReportCommandVisible));
            }
            else
            {
                // Set before the self-close so CanCloseDialog allows it; the empty parameters
                // carry no result.
                _isClosedByButton = true;
                RequestClose?.Invoke(new DialogParameters());
            }
        } 
        #endregion
    }
}
