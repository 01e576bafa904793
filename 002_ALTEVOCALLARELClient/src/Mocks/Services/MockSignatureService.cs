/*
 * Keeps signature records in an in-memory list and stores signature images as files in a
 * DemoSignatures folder under the local root. UpsertSignatureAsync hands out numeric string ids,
 * lookups match LocalAttachmentId, and bulk deletes match IndmAttachmentId. Image files are keyed
 * only by signer id, so each signer has at most one stored image.
 */
namespace ALTEVO.CALLAREL.Client.Mocks.Services
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using ALTEVO.CALLAREL.Client.DataModelLocal;
    using ALTEVO.CALLAREL.Client.Extensions;
    using ALTEVO.CALLAREL.Client.Helpers;
    using ALTEVO.CALLAREL.Client.Interfaces;
    using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
    using ALTEVO.CALLAREL.Client.Models;
    using WELDAVIK.DataModel.Confirmation.Confirmation.Indm;
    using PCLExt.FileStorage;
    using PCLExt.FileStorage.Files;
    using PCLExt.FileStorage.Folders;
    using Xamarin.Essentials;
    using Xamarin.Forms;

    public class MockSignatureService :
        ISignatureService
    {
        /// <summary>
        /// Not readonly; every id in it is a decimal string, and UpsertSignatureAsync relies on
        /// that to compute the next id.
        /// </summary>
        private List<ISignature> _signatures = new List<ISignature>();

        public async Task<List<ISignature>> GetSignaturesAsync(IAttachment attachment)
        {
            // Returns a new list of signatures whose LocalAttachmentId equals the attachment's Id;
            // with no match the list is empty.
            return _signatures.Where(t => t.LocalAttachmentId == attachment.Id).ToList();
        }

        /// <summary>
        /// Copies id, attachment id, date, signer name and signer id; SignerRole has no counterpart
        /// here and is dropped.
        /// </summary>
        public IndmSignature GetIndmSignature(LocalSignature localSignature)
        {
            return new IndmSignature
            {
                Id = localSignature.IndmSignatureId,
                IndmAttachmentId = localSignature.IndmAttachmentId,
                IndmSignatureDate = localSignature.SignatureDate,
                IndmSignerFullName = localSignature.SignerFullName,
                IndmSignerId = localSignature.SignerId
            };
        }

        public async Task<LocalSignature> GetLocalSignatureAsync(IndmSignature indmSignature)
        {
            // Always null; no local record is ever found for a remote signature.
            return null;
        }

        /// <summary>
        /// Copies every property except the three ids, then binds the copy to the target protocol.
        /// The copy keeps none of the source's ids, and nothing is stored until it is upserted.
        /// </summary>
        public ISignature CopySignature(ISignature source, IAttachment toProtocol)
        {
            var copied = new Signature();
            source.CopyPropertiesTo(copied, excludeProperties: new[]
            {
                nameof(source.Id),
                nameof(source.IndmAttachmentId),
                nameof(source.LocalAttachmentId)
            });
            copied.LocalAttachmentId = toProtocol.Id;
            copied.IndmAttachmentId = toProtocol.IndmAttachmentId;
            return copied;
        }

        public async Task<ISignature> UpsertSignatureAsync(ISignature signature)
        {
            if (_signatures == null)
                _signatures = new List<ISignature>();

            // Matching is by Id only.
            var currSignature = _signatures.FirstOrDefault(t => t.Id == signature.Id);
            if (currSignature == null)
            {
                // A new id is the largest existing numeric id plus one. For example, stored ids
                // "1", "2" and "5" give "6", and an empty list gives "1". Any id the caller had
                // already set but which is not found is overwritten.
                long id = _signatures.Any()
                    ? _signatures.Max(t => Convert.ToInt64(t.Id))
                    : 0;

                id++;

                signature.Id = id.ToString();
                _signatures.Add(signature);
            }
            else
            {
                // Swaps the stored instance for the passed object rather than copying fields into
                // it.
                _signatures.Replace(currSignature, signature);
            }

            return signature;
        }

        public ISignature CreateSignature(SignatureParams signatureParams)
        {
            // A missing protocol or protocol Id fails here, before any signature is built.
            Ensure.NotNull(signatureParams);
            Ensure.NotNull(signatureParams.Protocol);
            Ensure.NotNullOrEmpty(signatureParams.Protocol.Id);

            return new Signature
            {
                LocalAttachmentId = signatureParams.Protocol.Id,
                IndmAttachmentId = signatureParams.Protocol.IndmAttachmentId,
                SignatureDate = DateTimeOffset.UtcNow,
                SignerId = signatureParams.SignerId,
                SignerRole = signatureParams.SignerRole,
                SignerFullName = signatureParams.SignerName
            };
        }

        public async Task DeleteAllSignaturesAsync(string indmAttachmentId)
        {
            // A null or empty id removes nothing, so signatures with no remote attachment id are
            // never bulk-deleted here.
            if (!indmAttachmentId.IsNullOrEmpty())
            {
                _signatures.RemoveAll(t => t.IndmAttachmentId == indmAttachmentId);
            }
        }

        public async Task DeleteAllSignaturesAsync(IAttachment attachment)
        {
            if (!attachment.IndmAttachmentId.IsNullOrEmpty())
            {
                await DeleteAllSignaturesAsync(attachment.IndmAttachmentId);
            }
        }

        public async Task DeleteSignatureAsync(ISignature signature)
        {
            // Removes only that entry as matched by List.Remove; an unknown signature is ignored.
            _signatures.Remove(signature);
        }

        public async Task<Stream> GetSignatureImageStreamAsync(string signerId)
        {
            IFolder folder = await _GetFolderAsync();
            Stream stream;
            string fileName = _GetFileName(signerId);
            string filePath = Path.Combine(folder.Path, fileName);
            // Any failure to open, such as a missing file, yields null rather than an exception;
            // the caller owns and must dispose a returned stream.
            try
            {
                var file = new FileFromPath(filePath);
                stream = await file.OpenAsync(PCLExt.FileStorage.FileAccess.Read);
            }
            catch
            {
                stream = null;
            }

            return stream;
        }

        public async Task DeleteSignatureImageAsync(string signerId)
        {
            // All errors are swallowed, and a file that does not exist is simply left alone.
            try
            {
                string fileName = _GetFileName(signerId);
                IFolder folder = await _GetFolderAsync();
                var file = new FileFromPath(Path.Combine(folder.Path, fileName));
                if (file.Exists)
                {
                    await file.DeleteAsync();
                }
            }

            catch
            {
            }
        }

        public async Task<LocalSignatureImage> UpsertSignatureImageAsync(string signerId, byte[] signatureImage)
        {
            string fileName = _GetFileName(signerId);
            IFolder folder = await _GetFolderAsync();
            // ReplaceExisting overwrites any earlier image of the same signer; a null byte array
            // makes the MemoryStream constructor throw.
            IFile file = await folder.CreateFileAsync(fileName, CreationCollisionOption.ReplaceExisting);
            var stream = new MemoryStream(signatureImage);
            using (Stream fileStream = await file.OpenAsync(PCLExt.FileStorage.FileAccess.ReadAndWrite))
            {
                stream.Seek(0, SeekOrigin.Begin);
                stream.CopyTo(fileStream);
            }

            // The returned object holds only the same bytes that were passed in.
            return new LocalSignatureImage
            {
                Image = signatureImage
            };
        }

        private string _GetFileName(string signerId)
        {
            // UWP gets the PNG extension and other platforms get JPG, so the same signer maps to
            // different file names per platform. For example, signer "42" gives demo_signature_42
            // plus that extension.
            string ext = Device.RuntimePlatform == Device.UWP ? AppConstants.FileExtensionPng : AppConstants.FileExtensionJpg;
            return $"demo_signature_{signerId}{ext}";
        }

        private async Task<IFolder> _GetFolderAsync()
        {
            // OpenIfExists makes repeated calls reuse the same folder instead of failing.
            return await new LocalRootFolder().CreateFolderAsync("DemoSignatures", CreationCollisionOption.OpenIfExists);
        }
    }
}
