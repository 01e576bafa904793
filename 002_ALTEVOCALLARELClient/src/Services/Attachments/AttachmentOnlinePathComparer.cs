/*
 * Treats two attachments as equal when their online storage URLs match, so hash-based collections
 * can de-duplicate attachments by storage location.
 */
using System.Collections.Generic;

namespace ALTEVO.CALLAREL.Client.Services.Attachments
{
    public class AttachmentOnlinePathComparer
        : IEqualityComparer<Interfaces.Attachments.IAttachment>
    {
        public bool Equals(
            Interfaces.Attachments.IAttachment x,
            Interfaces.Attachments.IAttachment y)
        {
            return x.OnlineStorageUrl == y.OnlineStorageUrl;
        }

        public int GetHashCode(Interfaces.Attachments.IAttachment obj)
        {
            // A null URL hashes to 0, matching Equals, which treats two null URLs as equal.
            return obj.OnlineStorageUrl?.GetHashCode() ?? 0;
        }
    }
}
