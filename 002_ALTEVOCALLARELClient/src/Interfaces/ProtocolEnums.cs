/*
 * Declares enums for protocol date/time formats, output formats, protocol kinds and signer roles.
 */
using System.ComponentModel;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    public enum ProtocolDateTimeFormatType
    {
        /// <summary>
        /// The Description holds the resource key name produced by nameof, not the localized text
        /// itself.
        /// </summary>
        [Description(nameof(AppResources.ProtocolDateTimeFormatType_Short))]
        Short,
        [Description(nameof(AppResources.ProtocolDateTimeFormatType_Long))]
        Long,
        [Description(nameof(AppResources.ProtocolDateTimeFormatType_Custom))]
        Custom
    }

    /// <summary>
    /// Pdf is the first member, so default(ProtocolOutputFormat) is Pdf.
    /// </summary>
    public enum ProtocolOutputFormat
    {
        [Description(nameof(AppResources.ProtocolOutputFormat_Pdf))]
        Pdf,
        [Description(nameof(AppResources.ProtocolOutputFormat_Docx))]
        Docx,
        [Description(nameof(AppResources.ProtocolOutputFormat_Html))]
        Html,
    }

    public enum ProtocolKind
    {
        [Description(nameof(AppResources.ProtocolKind_Final))]
        Final,
        [Description(nameof(AppResources.ProtocolKind_Partial))]
        Partial,
    }

    public enum SingerRoleType
    {
        User,
        Customer
    }
}
