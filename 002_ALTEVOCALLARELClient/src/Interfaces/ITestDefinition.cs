/*
 * Declares a runnable test with an id, current run, name, output and parameters, and Prism
 * DelegateCommands to start, stop, show and send a report.
 */
using Prism.Commands;
using System.Collections.Generic;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    public interface ITestDefinition
    {
        string Id { get; set; }
        string CurrentTestRun { get; set; }
        string Name { get; }
        string Output { get; }
        IList<TestParameter> Parameters { get; }

        DelegateCommand StartCommand { get; }
        DelegateCommand StopCommand { get; }
        DelegateCommand ShowReportCommand { get; }
        DelegateCommand SendReportCommand { get; }
    }
}
