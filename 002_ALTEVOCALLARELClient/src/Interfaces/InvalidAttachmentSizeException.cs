using System;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    /// <summary>
    /// An exception that inidcates, that the attachment is bigger than the maximum allowed.
    /// </summary>
    public class InvalidAttachmentSizeException : Exception
    {
        /// <summary>
        /// A size of the attachment.
        /// </summary>
        public long AttachmentSize { get; private set; }
        /// <summary>
        /// The maximum size of the attachment.
        /// </summary>
        public long AttachmentMaxSize { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public InvalidAttachmentSizeException() { }

        /// <summary>
        /// Constructor
        /// </summary>
        public InvalidAttachmentSizeException(string message) : base(message) { }

        /// <summary>
        /// Constructor
        /// </summary>
        public InvalidAttachmentSizeException(string message, long attachmentSize, long attachmentMaxSize) : base(message)
        {
            // Only this constructor fills the sizes. The other constructors leave both at 0.
            AttachmentSize = attachmentSize;
            AttachmentMaxSize = attachmentMaxSize;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public InvalidAttachmentSizeException(string message, Exception inner) : base(message, inner) { }
    }
}
