/*
 * Carries what a signature step needs in one object: the protocol attachment, the task, the
 * signer's ids, name and role, and the signature image as raw bytes.
 */
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;

namespace ALTEVO.CALLAREL.Client.Models
{
    public class SignatureParams
    {
        public IAttachment Protocol { get; set; }
        public IMyTask MyTask { get; set; }
        public string SignerId { get; set; }
        public string SignerGlobalId { get; set; }
        public string SignerName { get; set; }
        public SingerRoleType SignerRole { get; set; }
        public byte[] SignatureImage { get; set; }
    }
    
}
