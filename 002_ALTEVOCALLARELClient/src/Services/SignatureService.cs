/*
 * Stores signatures for protocol attachments in the local data context and converts between the
 * ISignature model, LocalSignature rows and IndmSignature records. Conversions to and from
 * LocalSignature copy properties by name with CopyPropertiesTo, while the IndmSignature mappings
 * set each field by hand. Signatures are linked to an attachment by its IndmAttachmentId when
 * present, otherwise by its local Id. Deletes touch both the LocalSignature and IndmSignature
 * tables. Signature images are kept separately, one row per signer, with the signer id as the row
 * Id.
 */
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.DataModelLocal;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using WELDAVIK.DataModel.Confirmation.Confirmation.Indm;

namespace ALTEVO.CALLAREL.Client.Services
{
    public class SignatureService : ISignatureService
    {
        #region "Fields"

        private readonly IAppDataContext _dataContext;

        #endregion

        #region "Ctors and Dtor"

        public SignatureService(IAppDataContext dataContext)
        {
            _dataContext = dataContext ?? throw new ArgumentNullException(nameof(dataContext));
        }

        #endregion

        #region "Public Methods"

        /// <summary>
        /// IndmAttachmentId is preferred for the lookup and the local Id is the fallback; if both
        /// are empty, an empty list is returned, never null.
        /// </summary>
        public async Task<List<ISignature>> GetSignaturesAsync(IAttachment attachment)
        {
            ICollection<LocalSignature> localSignatures = null;

            if (!attachment.IndmAttachmentId.IsNullOrEmpty())
                localSignatures = await _dataContext.LocalSignature.GetAllAsync(t => t.IndmAttachmentId == attachment.IndmAttachmentId);
            else if (!attachment.Id.IsNullOrEmpty())
                localSignatures = await _dataContext.LocalSignature.GetAllAsync(t => t.LocalAttachmentId == attachment.Id);

            var result = new List<ISignature>();

            if (localSignatures != null)
            {
                foreach (var localSig in localSignatures)
                    result.Add(_ToSignature(localSig));
            }

            return result;
        }

        /// <summary>
        /// Maps the fields one by one; SignerRole is not carried over.
        /// </summary>
        public IndmSignature GetIndmSignature(LocalSignature localSignature)
        {
            IndmSignature result = new IndmSignature
            {
                Id = localSignature.IndmSignatureId,
                IndmAttachmentId = localSignature.IndmAttachmentId,
                IndmSignatureDate = localSignature.SignatureDate,
                IndmSignerFullName = localSignature.SignerFullName,
                IndmSignerId = localSignature.SignerId,
            };

            return result;
        }

        /// <summary>
        /// Unlike the reverse mapping, the role is derived by looking up the signer in the employee
        /// resources.
        /// </summary>
        public async Task<LocalSignature> GetLocalSignatureAsync(IndmSignature indmSignature)
        {
            indmSignature = indmSignature ?? throw new ArgumentNullException(nameof(indmSignature));

            LocalSignature result = new LocalSignature
            {
                IndmSignatureId = indmSignature.Id,
                IndmAttachmentId = indmSignature.IndmAttachmentId,
                SignatureDate = indmSignature.IndmSignatureDate,
                SignerFullName = indmSignature.IndmSignerFullName,
                SignerId = indmSignature.IndmSignerId,
                SignerRole = await _GetSignerRole(indmSignature),
            };

            return result;
        }
        /// <summary>
        /// Every property except the id and the three link ids is copied, then the copy is linked
        /// to the target protocol. Id stays empty, so a later UpsertSignatureAsync looks it up by
        /// signer on the target attachment and either updates a matching row or inserts a new one.
        /// </summary>
        public ISignature CopySignature(ISignature source, IAttachment toProtocol)
        {
            var result = new Models.Signature();

            source.CopyPropertiesTo(result, null, nameof(source.Id), nameof(result.IndmAttachmentId), nameof(result.LocalAttachmentId), nameof(result.IndmSignatureId));

            result.LocalAttachmentId  = toProtocol.Id;
            result.IndmAttachmentId = toProtocol.IndmAttachmentId;

            return result;
        }

        /// <summary>
        /// Without an Id, an existing row is matched on the same LocalAttachmentId by SignerId, or
        /// by SignerFullName when SignerId is empty. For example, a signature with no Id, no
        /// SignerId and the name "A" on attachment L1 matches a stored row named "A" on L1. With an
        /// Id, the row is fetched by key.
        /// </summary>
        public async Task<ISignature> UpsertSignatureAsync(ISignature signature)
        {
            LocalSignature localSignature = null;

            if (signature.Id.IsNullOrEmpty())
            {
                if (signature.SignerId.IsNullOrEmpty())
                    localSignature = await _dataContext.LocalSignature.GetAsync(t => t.SignerFullName == signature.SignerFullName && t.LocalAttachmentId == signature.LocalAttachmentId);
                else
                    localSignature = await _dataContext.LocalSignature.GetAsync(t => t.SignerId == signature.SignerId && t.LocalAttachmentId == signature.LocalAttachmentId);
            }
            else
                localSignature = await _dataContext.LocalSignature.GetAsync(signature.Id);

            // When nothing matches, the whole signature, including its link ids, is stored as a
            // new row; the stored row is what gets returned.
            if (localSignature == null)
                localSignature = await _dataContext.LocalSignature.InsertAsync(_ToLocalSignature(signature));
            else
            {
                // The link ids stay as stored, as in CopySignature; only the signer's values are
                // taken over.
                signature.CopyPropertiesTo(localSignature, null, nameof(signature.Id), nameof(signature.LocalAttachmentId), nameof(signature.IndmAttachmentId), nameof(signature.IndmSignatureId));
                localSignature = await _dataContext.LocalSignature.UpdateAsync(localSignature);
            }

            return _ToSignature(localSignature);

        }
        /// <summary>
        /// The protocol must have a local Id, since that becomes the LocalAttachmentId. The date is
        /// the current UTC time and Id is left empty, so the first upsert inserts it or matches it
        /// by signer.
        /// </summary>
        public ISignature CreateSignature(SignatureParams signatureParams)
        {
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
                SignerFullName = signatureParams.SignerName,
            };
        }

        /// <summary>
        /// Does nothing for an empty id; otherwise it removes matching rows from both the local and
        /// the Indm signature tables.
        /// </summary>
        public async Task DeleteAllSignaturesAsync(string indmAttachmentId)
        {
            if (!indmAttachmentId.IsNullOrEmpty())
            {
                await _dataContext.LocalSignature.DeleteAllAsync(t=> t.IndmAttachmentId == indmAttachmentId);
                await _dataContext.IndmSignature.DeleteAllAsync(t => t.IndmAttachmentId == indmAttachmentId);
            }
        }

        /// <summary>
        /// Only IndmAttachmentId is used, so signatures linked to an attachment solely by its local
        /// Id are not removed here.
        /// </summary>
        public async Task DeleteAllSignaturesAsync(IAttachment attachment)
        {
            if (!attachment.IndmAttachmentId.IsNullOrEmpty())
            {
                await DeleteAllSignaturesAsync(attachment.IndmAttachmentId);
            }
        }

        public async Task DeleteSignatureAsync(ISignature signature)
        {
            if (signature == null)
                return;

            // The row to delete is built from the passed signature by property copy rather than
            // loaded, so its key values are whatever the caller's object holds.
            LocalSignature localSignature = _ToLocalSignature(signature);

            if (localSignature == null)
                return;

            // The Indm counterpart is deleted only when the signature carries an IndmSignatureId;
            // the local row is deleted in either case.
            if (!localSignature.IndmSignatureId.IsNullOrEmpty())
            {
                var indmSignature = GetIndmSignature(localSignature);

                await _dataContext.IndmSignature.DeleteAsync(indmSignature);
            }
         
            await _dataContext.LocalSignature.DeleteAsync(localSignature);
        }

        /// <summary>
        /// Returns null for an empty signer id or when no image is stored; otherwise a new
        /// MemoryStream over the stored bytes.
        /// </summary>
        public async Task<Stream> GetSignatureImageStreamAsync(string signerId)
        {
            if (signerId.IsNullOrEmpty())
                return null;

            var signature = await _dataContext.LocalSignatureImage.GetAsync(signerId);

            if (signature == null)
                return null;

            return new MemoryStream(signature.Image);
        }

        /// <summary>
        /// The signer id is the image row's Id. A lookup is only made for a non-empty id, so an
        /// empty one always leads to an insert.
        /// </summary>
        public async Task<LocalSignatureImage> UpsertSignatureImageAsync(string signerId, byte[] signatureImage)
        {
            LocalSignatureImage si = null;

            if (!signerId.IsNullOrEmpty())
                si = await _dataContext.LocalSignatureImage.GetAsync(signerId);

            if (si == null)
            {
                var insLSI = new LocalSignatureImage
                {
                    Id = signerId,
                    Image = signatureImage
                };
                si = await _dataContext.LocalSignatureImage.InsertAsync(insLSI);
            }
            else
            {
                // The fetched row keeps its Id and only its bytes are replaced; that same object
                // is returned.
                si.Image = signatureImage;
                await _dataContext.LocalSignatureImage.UpdateAsync(si);
            }

            return si;
        }

        /// <summary>
        /// Nothing happens for an empty id or when no image is stored.
        /// </summary>
        public async Task DeleteSignatureImageAsync(string signerId)
        {
            if (signerId.IsNullOrEmpty())
                return;

            var img = await _dataContext.LocalSignatureImage.GetAsync(signerId);

            if (img != null)
                await _dataContext.LocalSignatureImage.DeleteAsync(img);
        }

        #endregion

        #region "Private methods"

        /// <summary>
        /// A signer found among the employee resources counts as User; an empty signer id or one
        /// with no match gives Customer.
        /// </summary>
        private async Task<SingerRoleType> _GetSignerRole(IndmSignature indmSignature)
        {
            indmSignature = indmSignature ?? throw new ArgumentNullException(nameof(indmSignature));

            if (!indmSignature.IndmSignerId.IsNullOrEmpty())
            {
                var resource = await _dataContext.IsdmConfigurationEmployeeResource.GetAsync(indmSignature.IndmSignerId);

                if (resource != null)
                    return SingerRoleType.User;
            }

            return SingerRoleType.Customer;
        }

        /// <summary>
        /// Copies properties by name into a new LocalSignature; null input gives null.
        /// </summary>
        private LocalSignature _ToLocalSignature(ISignature signature)
        {
            if (signature == null)
                return null;

            LocalSignature result = new LocalSignature();
            signature.CopyPropertiesTo(result);

            return result;
        }

        /// <summary>
        /// The reverse copy into the Signature model, again returning null for null input.
        /// </summary>
        private ISignature _ToSignature(LocalSignature localSignature)
        {
            if (localSignature == null)
                return null;

            Signature result = new Signature();
            localSignature.CopyPropertiesTo(result);

            return result;
        }
        #endregion
    }
}
