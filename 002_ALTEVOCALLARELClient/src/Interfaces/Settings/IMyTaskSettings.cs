using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;

namespace ALTEVO.CALLAREL.Client.Interfaces.Settings
{
    /// <summary>
    /// Task completion and assistant settings.
    /// </summary>
    public interface IMyTaskSettings : IBaseSettings
    {
        bool UnplannedTaskEnabled { get; set; }
        bool IsActivityCreatedAutomaticallyAfterTaskRejected { get; set; }

        /// <summary>
        /// Identifikátory typů zakázek, které musí mít protokol (priority má settings OrderTypesWithRequiredProtocolBeforeTaskCompletion)
        /// Od té priority bude tento seznam odebrán v případě nálezu (tj. rozhodně jsou odstraněny ze seznamu té priority)
        /// Tato priorita má automaticky splnit při přechodu na verzi 4.3.0 hodnotu ze settingu MyTasks_NeedsProtocolForOrderTypes.
        /// </summary>
        string OrderTypesWithRequiredProtocolBeforeTaskCompletion { get; set; }

        /// <summary>
        /// Toto je zpětná kompatibilita, analogie k <seealso cref="Client.Interfaces.UserSettings.MyTaskSettings.CanCompleteProjectTaskIfNoProtocol"/>
        /// </summary>
        bool CanCompleteServiceTaskIfNoProtocol { get; set; }

        /// <summary>
        /// Toto je zpětná kompatibilita, analogie k <seealso cref="Client.Interfaces.UserSettings.MyTaskSettings.CanCompleteProjectTaskIfNoProtocol"/>
        /// </summary>
        bool CanCompleteProjectTaskIfNoProtocol { get; set; }
        /// <summary>
        /// Flags controlling offline completion and billing visibility.
        /// </summary>
        bool CanCompleteTaskIfOffline { get; set; }
        bool CanCheckMaterialIsBooked { get; set; }
        bool CanChangeIsBillableFlag { get; set; }
        /// <summary>
        /// Chooses how assistant tasks are grouped; EmployeeName is the enum default.
        /// </summary>
        AssistantTaskGroupingMode AssistantTasksGrouping { get; set; }
        bool CanShowIsBillableFlag { get; set; }
    }
}
