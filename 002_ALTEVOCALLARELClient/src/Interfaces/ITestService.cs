/*
 * Declares listing all working times as IndmConfirmationObject values and getting the test
 * definitions as TestDefinitionBase objects.
 */
using WELDAVIK.DataModel.Confirmation.Confirmation.Indm;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    public interface ITestService
    {
        Task<List<IndmConfirmationObject>> GetAllWorkingTimes();
        List<ALTEVO.CALLAREL.Client.Services.TestDefinitions.TestDefinitionBase> GetTestList();
    }
}
