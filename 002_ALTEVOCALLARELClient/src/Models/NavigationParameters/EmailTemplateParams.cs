/*
 * Holds email body data and an order item as public fields, not properties.
 */
using ALTEVO.CALLAREL.Client.Interfaces.Email;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;

namespace ALTEVO.CALLAREL.Client.Models.NavigationParameters
{
	public class EmailTemplateParams
	{
		public EmailBodyData EmailData;
		public IOrderItem OrderItem;
	}
}
