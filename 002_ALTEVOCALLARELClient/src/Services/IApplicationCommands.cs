/*
 * Exposes two Prism CompositeCommands, one for saving and one for resetting.
 */
using Prism.Commands;

namespace ALTEVO.CALLAREL.Client.Services
{
    public interface IApplicationCommands
    {
        CompositeCommand SaveCommand { get; }

        CompositeCommand ResetCommand { get; }
    }
}
