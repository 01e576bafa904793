/*
 * Clears the app's cache and temporary files in one awaitable call.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
	public interface IClearCacheAndTemp
	{
		Task Clear();
	}
}
