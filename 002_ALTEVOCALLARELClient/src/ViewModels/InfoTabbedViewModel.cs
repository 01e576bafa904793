/*
 * Backs the tabbed info page with two commands that open or email a report through the info
 * service. Each command is built on its first get and cached in its field, so bindings share one
 * instance. Destroy clears both fields, so a later get builds fresh commands. The Lazy service is
 * resolved only when a command first runs.
 */
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Services;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class InfoTabbedViewModel : BaseViewModel
    {
        #region Private fields
        private readonly Lazy<IInfoService> _infoService;

        private DelegateCommand _openReportCommand;
        private DelegateCommand _emailReportCommand;
        #endregion

        #region Constructors
        public InfoTabbedViewModel(BaseServices baseServices, Lazy<IInfoService> infoService)
            : base(baseServices)
        {
            _infoService = infoService ?? throw new ArgumentNullException(nameof(infoService));
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Gets the Open Report Command.
        /// </summary>
        public DelegateCommand OpenReportCommand =>
            _openReportCommand ?? (_openReportCommand = new DelegateCommand(async () => await _OpenReportCommandExecute()));

        /// <summary>
        /// Gets the Email Report Command.
        /// </summary>
        public DelegateCommand EmailReportCommand =>
            _emailReportCommand ?? (_emailReportCommand = new DelegateCommand(async () => await _EmailReportCommandExecute()));
        #endregion

        #region Private methods
        #region Open Report command
        /// <summary>
        /// Executes the logic for the Open Report command.
        /// </summary>
        private async Task _OpenReportCommandExecute()
        {
            await _infoService.Value.OpenReportAsync();
        }
        #endregion

        #region Email Report command
        /// <summary>
        /// Executes the logic for the Email Report command.
        /// </summary>
        private async Task _EmailReportCommandExecute()
        {
            // Exceptions from emailing the report end here, so the command completes without
            // surfacing them to the user or the caller.
            try
            {
                await _infoService.Value.EmailReportAsync();
            }
            catch (Exception)
            {
            }
        }
        #endregion
        #endregion
        #region Destroy
        /// <summary>
        /// Releases all public properties.
        /// </summary>
        public override void Destroy()
        {
            // Nulling the cached commands releases their closures over this view model; the ?? in
            // the getters would rebuild them on the next access.
            _openReportCommand = null;
            _emailReportCommand = null;

            base.Destroy();
        }
        #endregion
    }
}
