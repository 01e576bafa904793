/*
 * Declares signature handling, such as creating, upserting, copying and deleting signatures and
 * converting between LocalSignature and IndmSignature. It also stores signer images keyed by
 * signer id, read back as a Stream and written as a byte array.
 */
using ALTEVO.CALLAREL.Client.DataModelLocal;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Models;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    public interface ISignatureService
    {
        ISignature CreateSignature(SignatureParams signatureParams);
        Task<List<ISignature>> GetSignaturesAsync(IAttachment attachment);
        WELDAVIK.DataModel.Confirmation.Confirmation.Indm.IndmSignature GetIndmSignature(LocalSignature localSignature);
        Task<LocalSignature> GetLocalSignatureAsync(WELDAVIK.DataModel.Confirmation.Confirmation.Indm.IndmSignature indmSignature);
        Task<Stream> GetSignatureImageStreamAsync(string signerId);
        Task<LocalSignatureImage> UpsertSignatureImageAsync(string signerId, byte[] signatureImage);
        Task<ISignature> UpsertSignatureAsync(ISignature signature);
        Task DeleteSignatureImageAsync(string signerId);
        /// <summary>
        /// Two overloads delete either by Indm attachment id string or by attachment object.
        /// </summary>
        Task DeleteAllSignaturesAsync(string indmAttachmentId);
        Task DeleteAllSignaturesAsync(IAttachment attachment);
        Task DeleteSignatureAsync(ISignature signature);
        /// <summary>
        /// Takes the target protocol as an IAttachment and returns an ISignature for it.
        /// </summary>
        ISignature CopySignature(ISignature source, IAttachment toProtocol);
    }
}
