/*
 * Payload-less Prism event; publishing it makes a subscribed StringBufferLogger clear its buffered
 * lines.
 */
using Prism.Events;

namespace ALTEVO.CALLAREL.Client.Logging
{
  public  class CleanBufferedLoggerEvent:PubSubEvent
    {
    }
}
