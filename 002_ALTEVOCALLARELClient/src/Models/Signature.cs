/*
 * Models one signature on a record as a bindable entity: when it was signed, the signer's role,
 * name and identifier, and identifiers for its attachment and signature in local and Indm form.
 * Each setter goes through SetProperty so bound views see changes, and ToString gives a short
 * label for lists.
 */
using ALTEVO.CALLAREL.Client.Interfaces;
using System;

namespace ALTEVO.CALLAREL.Client.Models
{
    public class Signature : BaseEntity, ISignature
    {
        private DateTimeOffset _signatureDate;
        public DateTimeOffset SignatureDate
        {
            get { return _signatureDate; }
            set { SetProperty(ref _signatureDate, value); }
        }
        private SingerRoleType _signerRole;
        public SingerRoleType SignerRole
        {
            get { return _signerRole; }
            set { SetProperty(ref _signerRole, value); }
        }
        private string _signerFullName;
        public string SignerFullName
        {
            get { return _signerFullName; }
            set { SetProperty(ref _signerFullName, value); ; }
        }
        private string _signerId;
        public string SignerId
        {
            get { return _signerId; }
            set { SetProperty(ref _signerId, value); }
        }

        /// <summary>
        /// LocalAttachmentId and IndmAttachmentId are independent fields; nothing here keeps them
        /// in step.
        /// </summary>
        private string _localAttachmentId;

        public string LocalAttachmentId
        {
            get { return _localAttachmentId; }
            set { SetProperty(ref _localAttachmentId, value); }
        }

        private string _indmAttachmentId;

        public string IndmAttachmentId
        {
            get { return _indmAttachmentId; }
            set { SetProperty(ref _indmAttachmentId, value); }
        }
        private string _indmSignatureId;

        public string IndmSignatureId
        {
            get { return _indmSignatureId; }
            set { SetProperty(ref _indmSignatureId, value); }
        }

        /// <summary>
        /// Formats SignatureDate with the current culture's short date pattern, then " - " and
        /// SignerFullName; a null name leaves the label ending in " - ".
        /// </summary>
        public override string ToString()
        {
            return this.SignatureDate.ToString("d") + " - " + this.SignerFullName;
        }
    }
}
