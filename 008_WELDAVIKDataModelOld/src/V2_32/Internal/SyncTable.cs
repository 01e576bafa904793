/*
 * Internal-schema row holding an id, a Upn, an entity name and a nullable update time. All values
 * stay null until they are set.
 */
using WELDAVIK.DataModel.Domain;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using System;

namespace WELDAVIK.DataModel.Old.V2_32.Internal
{
    [Schema("Internal")]
    public class SyncTable
    {
        public string Id { get; set; }

        public string Upn { get; set; }

        public string EntityName { get; set; }

        public Nullable<DateTimeOffset> UpdatedAt { get; set; }
    }
}
