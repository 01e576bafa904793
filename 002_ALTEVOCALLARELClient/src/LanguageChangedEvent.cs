/*
 * Declares a Prism event with no payload, for announcing language changes.
 */
using Prism.Events;

namespace ALTEVO.CALLAREL.Client
{
    public class LanguageChangedEvent : PubSubEvent
    {
    }
}
