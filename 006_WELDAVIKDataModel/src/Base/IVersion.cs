using System;

namespace WELDAVIK.DataModel.Base
{
    /// <summary>
    /// Interface IVersion
    /// </summary>
    public interface IVersion
    {
        /// <summary>
        /// Gets or sets the migrate version.
        /// </summary>
        /// <value>The migrate version.</value>
        byte[] MigrateVersion { get; set; }
        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        /// <value>The version.</value>
        byte[] Version { get; set; }
    }
}
