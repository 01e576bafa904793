namespace WELDAVIK.DataModel.Old.V2_35.Internal
{
    using System;
    using WELDAVIK.DataModel.Domain.Attributes;

    /// <summary>
    /// Represents the sync table data model.
    /// </summary>
    [Schema(nameof(Internal))]
    public class SyncTable
    {
        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        public string Id { get; set; }
        
        /// <summary>
        /// Gets or sets the user principle name.
        /// </summary>
        public string Upn { get; set; }

        /// <summary>
        /// Gets or sets the EntityName.
        /// </summary>
        public string EntityName { get; set; }

        /// <summary>
        /// Gets or sets UpdatedAt .
        /// </summary>
        public DateTimeOffset? UpdatedAt { get; set; }
    }
}
