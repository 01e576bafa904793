/*
 * Prism event-aggregator event that carries a single string payload to its subscribers.
 */
using System;
using Prism.Events;

namespace ALTEVO.CALLAREL.Client.Models
{
    public class EntryPopupResultEvent : PubSubEvent<String>
    {
    }
}
