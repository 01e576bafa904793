using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using System;

namespace WELDAVIK.DataModel.Old.V2_39.Internal
{
    /// <summary>
    /// Classe per la sincronizzazione dati alla staging area e alla repository
    /// </summary>
    [Schema(SchemaAttribute.Internal)]
    public class SyncTable
    {
        /// <summary>
        /// One row per entity and user principal, recording the last update time used for
        /// synchronisation.
        /// </summary>
        public string Id { get; set; }
        public string Upn { get; set; }
        public string EntityName { get; set; }
        public DateTimeOffset? UpdatedAt { get; set; }
    }
}
