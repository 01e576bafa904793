using System;
using ALTEVO.CALLAREL.Client.DataAccess;

namespace ALTEVO.CALLAREL.Client.DataModelLocal
{
    public class LocalServiceRequest : EntityData
    {
        public string Name { get; set; }
        public string Note { get; set; }
        public string Reference { get; set; }
        public string ContactId { get; set; }
        public string CustomerId { get; set; }
        public string SystemId { get; set; }
        /// <summary>
        /// Nullable, so a request may carry no time stamp; readers must handle null.
        /// </summary>
        public DateTimeOffset? TimeStamp { get; set; }
    }
}
