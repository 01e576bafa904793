/*
 * Clears stored cookies in one awaitable call, with no arguments.
 */
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    public interface IClearCookies
    {
        Task Clear();
    }
}
