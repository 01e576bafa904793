/*
 * Declares a signature record with a date, signer role, name and id, and three string ids that tie
 * it to a local attachment and Indm records.
 */
using System;
using System.ComponentModel;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    public interface ISignature : IBaseEntity, INotifyPropertyChanged
    {
        DateTimeOffset SignatureDate { get; set; }
        SingerRoleType SignerRole { get; set; }
        string SignerFullName { get; set; }
        string SignerId { get; set; }
        string LocalAttachmentId { get; set; }
        string IndmAttachmentId { get; set; }
        string IndmSignatureId { get; set; }
    }
}
