namespace ALTEVO.CALLAREL.Client.Interfaces.UnplannedTask
{
    /// <summary>
    /// What an unplanned task copies from the task it is created from.
    /// </summary>
    public class UnplannedTaskCreationParams
    {
        public bool IsCopyWorkingTimes { get; set; }
        public bool IsCopyMaterials { get; set; }
        public bool IsCopyServiceCodes { get; set; }
    }
}
