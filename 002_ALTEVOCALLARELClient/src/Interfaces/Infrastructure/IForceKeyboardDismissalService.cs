/*
 * Platform hook that hides the on-screen keyboard on demand.
 */
namespace ALTEVO.CALLAREL.Client.Interfaces.Infrastructure
{
    public interface IForceKeyboardDismissalService
    {
        void DismissKeyboard();
    }
}
