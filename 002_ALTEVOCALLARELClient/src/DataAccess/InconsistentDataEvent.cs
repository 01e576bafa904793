/*
 * Prism pub-sub event with no payload, published and subscribed through an event aggregator.
 */
#region Using Directives
using Prism.Events;
#endregion
namespace ALTEVO.CALLAREL.Client.DataAccess
{
    public class InconsistentDataEvent : PubSubEvent
    {
    }
}
