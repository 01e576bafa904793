/*
 * Exposes two shared Prism composite commands, save and reset, that child commands register with.
 */
using Prism.Commands;

namespace ALTEVO.CALLAREL.Client.Services
{
    public class ApplicationCommands : IApplicationCommands
    {
        public CompositeCommand SaveCommand { get { return _saveCommand; } }
        public CompositeCommand ResetCommand { get { return _resetCommand; } }

        /// <summary>
        /// Passing true makes Prism skip inactive IActiveAware children when running or checking
        /// Save; Reset includes every child.
        /// </summary>
        private CompositeCommand _saveCommand = new CompositeCommand(true);
        private CompositeCommand _resetCommand = new CompositeCommand();
    }
}
