using Prism.Events;

using System;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    /// <summary>
    /// PubSub event.
    /// </summary>
    public class DataFullySyncedEvent : PubSubEvent<DateTimeOffset?> { }
}
