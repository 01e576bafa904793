/*
 * Pairs a class record implementing IBaseEntity with its EditOperation.
 */
using ALTEVO.CALLAREL.Client.Interfaces;

namespace ALTEVO.CALLAREL.Client.Models.NavigationParameters
{
	public class EditResults<T> where T : class, IBaseEntity
	{
		public T Record { get; set; }
		public EditOperation EditOperation { get; set; }
	}
}
