using System.ComponentModel;

namespace ALTEVO.CALLAREL.Client.Interfaces.MyTasks
{
    /// <summary>
    /// The DefaultValue names the member by string, so renaming EmployeeName breaks it silently.
    /// EmployeeName is also the zero value.
    /// </summary>
    [DefaultValue(typeof(AssistantTaskGroupingMode), "EmployeeName")]
    public enum AssistantTaskGroupingMode
    {
        /// <summary>
        /// Zobrazuje se název pracovníka naplánovaného na pomocné pozici
        /// </summary>
        [Description("AssistantTaskGroupingMode_EmployeeName")]
        EmployeeName,

        /// <summary>
        /// Zobrazuje se název položky, pod kterou je pomocná pozice založená
        /// </summary>
        [Description("AssistantTaskGroupingMode_OrderItemName")]
        OrderItemName
    }
}
