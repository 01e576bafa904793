/*
 * Holds a proposed name for a save target and whether that target is a directory.
 */
namespace ALTEVO.CALLAREL.Client.Models.Dialogs
{
    public class SaveFileConfig
    {
        #region Public Properties

        public string ProposedTargetName { get; set; }
        public bool IsDirectory { get; set; }
        #endregion Public Properties
    }
}
