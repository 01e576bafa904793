using ALTEVO.CALLAREL.Client.DataAccess;

namespace ALTEVO.CALLAREL.Client.DataModelLocal
{
    /// <summary>
    /// Signature image of a signer, keyed by the signer id.
    /// </summary>
    public class LocalSignatureImage : EntityData
    {
        public byte[] Image { get; set; }
    }
}
