using System;

namespace WELDAVIK.FileService.Client
{
    /// <summary>
    /// Contains the properties of a file.
    /// </summary>
    public class FileProperties
    {
        /// <summary>
        /// Gets the last modified time.
        /// </summary>
        /// <value>
        /// The last modified time.
        /// </value>
        public DateTimeOffset? LastModified { get; set; }

        /// <summary>
        /// Gets the ETag.
        /// </summary>
        /// <value>
        /// The ETag.
        /// </value>
        public string ETag { get; set; }

        /// <summary>
        /// Gets the content type.
        /// </summary>
        /// <value>
        /// The content type.
        /// </value>
        public string ContentType { get; set; }

        /// <summary>
        /// Gets the content MD5 hash.
        /// </summary>
        /// <value>
        /// The content MD5.
        /// </value>
        public string ContentMD5 { get; set; }

        /// <summary>
        /// Gets the file length in bytes.
        /// </summary>
        /// <value>
        /// The file length in bytes.
        /// </value>
        public long Length { get; set; }
    }
}
