namespace ALTEVO.CALLAREL.Client.Interfaces
{
    /// <summary>
    /// PubSub event.
    /// </summary>
    public class DataSourceRefreshedEvent : Prism.Events.PubSubEvent { }
}
