/*
 * Wraps one list of menu items in a single object.
 */
using ALTEVO.CALLAREL.Client.Models.Settings;
using System.Collections.Generic;

namespace ALTEVO.CALLAREL.Client.Models.NavigationParameters
{
	public class MenuParams
	{
		public List<MenuItem> MenuItems { get; set; }
	}
}
