namespace ALTEVO.CALLAREL.Client.Interfaces.Settings
{
    /// <summary>
    /// Service request send behaviour.
    /// </summary>
    public interface IServiceRequestSettings : IBaseSettings
    {
        //Zda se mají automaticky odeslat servisní požadavky po dokončení úkolu.
        bool CanSendServiceRequestAfterTaskCompletion { get; set; }

        /// <summary>
        /// Separate from automatic sending after task completion.
        /// </summary>
        bool IsSendServiceRequestButtonEnabled { get; set; }
    }
}
