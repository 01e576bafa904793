using Prism.Events;

using ALTEVO.CALLAREL.Client.Models;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    /// <summary>
    /// PubSub event.
    /// </summary>
    public class UserLoggedInEvent : PubSubEvent<UserInfo> { }
}
