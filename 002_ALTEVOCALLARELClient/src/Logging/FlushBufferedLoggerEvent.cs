/*
 * Payload-less Prism event; publishing it makes a subscribed StringBufferLogger write its buffer
 * to file.
 */
using Prism.Events;

namespace ALTEVO.CALLAREL.Client.Logging
{
  public  class FlushBufferedLoggerEvent :PubSubEvent
    {
    }
}
