using System.Collections.Generic;
using Prism.Events;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    /// <summary>
    /// The log lines of one finished test run.
    /// </summary>
    public class TestLog
    {
        public string TestId { get; set; }
        public List<string> Log { get; set; }
    }

    /// <summary>
    /// An input of a test definition, typed in on the test page.
    /// </summary>
    public class TestParameter
    {
        public string Name { get; set; }
        public Keyboard Keyboard { get; set; }
        public string Value { get; set; }
    }

    public class SaveTestLogEvent : PubSubEvent<TestLog> { }

    public class OpenTestLogEvent : PubSubEvent<string> { }

    public class SendTestLogEvent : PubSubEvent<string> { }
}
