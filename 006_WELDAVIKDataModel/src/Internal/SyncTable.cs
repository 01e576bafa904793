/*
 * Internal row that pairs a Upn with an entity name and a nullable update time.
 */
using System;
using WELDAVIK.DataModel.Domain.Attributes;

namespace WELDAVIK.DataModel.Internal
{
    [Schema("Internal")]
    public class SyncTable
    {
        public string Id { get; set; }
        public string Upn { get; set; }
        public string EntityName { get; set; }
        public DateTimeOffset? UpdatedAt { get; set; }
    }
}
