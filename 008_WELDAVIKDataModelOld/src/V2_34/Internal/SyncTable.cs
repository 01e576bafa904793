/*
 * Pairs a Upn value with an entity name and an optional update time under an Id. Every field
 * starts null.
 */
using System;

using WELDAVIK.DataModel.Domain.Attributes;

namespace WELDAVIK.DataModel.Old.V2_34.Internal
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
