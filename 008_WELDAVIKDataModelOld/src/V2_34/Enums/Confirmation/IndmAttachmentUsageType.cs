/*
 * Attachment usage scopes with Description keys. External is 0 and the default, Internal is 1 and
 * Personal is 2.
 */
using System.ComponentModel;

namespace WELDAVIK.DataModel.Old.V2_34.Enums.Confirmation
{
    public enum IndmAttachmentUsageType
    {
        [Description("IndmAttachmentUsageType_External")]
        External,
        [Description("IndmAttachmentUsageType_Internal")]
        Internal,
        [Description("IndmAttachmentUsageType_Personal")]
        Personal
    }
}
