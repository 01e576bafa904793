/*
 * Thrown by the snapshot clients in four cases: discovery returns no application, no token is
 * obtained, the endpoint base address is empty, or Current is read before Initialize has set a
 * URL.
 */
using System;
using System.Runtime.Serialization;

namespace ALTEVO.SnapshotService.Client.Infrastructure {

    [Serializable]
    public class SnapshotServiceClientException : Exception {
        public SnapshotServiceClientException() {
        }

        public SnapshotServiceClientException(string message)
            : base(message) {
        }

        public SnapshotServiceClientException(string message, Exception inner)
            : base(message, inner) {
        }

        protected SnapshotServiceClientException(SerializationInfo info,
            StreamingContext context)
            : base(info, context) {
        }
    }
}
