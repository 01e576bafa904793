using System;
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.Interfaces;

namespace ALTEVO.CALLAREL.Client.DataModelLocal
{
    public class LocalSignature : EntityData
    {
        /// <summary>
        /// Not nullable: a row whose date was never set holds default(DateTimeOffset), not null.
        /// </summary>
        public DateTimeOffset SignatureDate { get; set; }
        public SingerRoleType SignerRole { get; set; }
        public string SignerFullName { get; set; }
        public string SignerId { get; set; }
        public string LocalAttachmentId { get; set; }
        public string IndmAttachmentId { get; set; }
        public string IndmSignatureId { get; set; }
        public string SignerLocalReferenceId { get; set; }
    }
}
