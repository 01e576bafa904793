/*
 * Has one synchronous call that closes the running application.
 */
namespace ALTEVO.CALLAREL.Client.Interfaces
{
    public interface ICloseApp
    {
        void CloseApplication();
    }
}
