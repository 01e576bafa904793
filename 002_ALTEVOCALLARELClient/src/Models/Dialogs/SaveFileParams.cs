/*
 * Describes a save target: its name, whether it is a directory, and whether it lies in the
 * downloads folder.
 */
namespace ALTEVO.CALLAREL.Client.Models.Dialogs
{
    public class SaveFileParams
    {
        #region Public Properties

        public string TargetName { get; set; }
        public bool IsDirectory { get; set; }
        public bool IsInDownloadsFolder { get; set; }
        #endregion Public Properties
    }
}
