/*
 * Lists the actions a scanned code can trigger, each tagged through DescriptionAttribute with a
 * label string.
 */
using System.ComponentModel;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    /// <summary>
    /// No explicit values, so members number from 0 in declaration order, and inserting one shifts
    /// every later value.
    /// </summary>
    public enum CodeScanActionType
    {
        [Description("Lbl_QrCodeFilterResources")]
        FilterResources,
        [Description("Lbl_QrCodeFilterTask")]
        FilterTask,
        [Description("Lbl_QrCodeFilterSystem")]
        FilterSystems,
        [Description("Lbl_QrCodeAddMaterial")]
        AddMaterial,
        [Description("Lbl_QrCodeUnknownAction")]
        FilterMaterial,
        [Description("Lbl_QrCodeScanSerialNumber")]
        InstallSerialNumber,
        /// <summary>
        /// Shares its label with InstallSerialNumber, so the description alone cannot tell the two
        /// apart.
        /// </summary>
        [Description("Lbl_QrCodeScanSerialNumber")]
        DismantleSerialNumber
    }
}
