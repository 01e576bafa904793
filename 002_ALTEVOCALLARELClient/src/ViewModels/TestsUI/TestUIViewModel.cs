/*
 * Passes the shared base services to BaseViewModel and adds no state or commands of its own.
 */
using ALTEVO.CALLAREL.Client.Services;

namespace ALTEVO.CALLAREL.Client.ViewModels.TestsUI
{
    public class TestUIViewModel:BaseViewModel
    {
        public TestUIViewModel(BaseServices baseServices) : base(baseServices)
        {
        }
    }
}
