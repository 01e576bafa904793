namespace WELDAVIK.DataModel.Old.V2_35.Internal
{
    using System;
    using WELDAVIK.DataModel.Domain.Attributes;

    /// <summary>
    /// Represents the export reference data model.
    /// </summary>
    [Schema(nameof(Internal))]
    public class ExportReferenceTable
    {
        /// <summary>
        /// Gets or sets the ProcessId.
        /// </summary>
        public string ProcessId { get; set; }

        /// <summary>
        /// Gets or sets the ObjectId.
        /// </summary>
        public string ObjectId { get; set; }

        /// <summary>
        /// Gets or sets the ObjectType.
        /// </summary>
        public string ObjectType { get; set; }

        /// <summary>
        /// Gets or sets the ProcessType.
        /// </summary>
        public string ProcessType { get; set; }
        
        /// <summary>
        /// Gets or sets UpdatedAt .
        /// </summary>
        public DateTimeOffset? UpdatedAt { get; set; }
    }
}
