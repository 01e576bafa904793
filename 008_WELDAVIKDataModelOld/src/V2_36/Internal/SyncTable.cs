/*
 * Internal-schema row keyed by a string Id that pairs a Upn with an entity name and a nullable
 * last-update time.
 */
using System;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;

namespace WELDAVIK.DataModel.Old.V2_36.Internal
{
    [SchemaAttribute("Internal")]    
    public class SyncTable
    {
        public string Id { get; set; }

        public string Upn { get; set; }

        public string EntityName { get; set; }

        public DateTimeOffset? UpdatedAt { get; set; }
    }
}
