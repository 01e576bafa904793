using ALTEVO.CALLAREL.Client.Services;

namespace ALTEVO.CALLAREL.Client.ViewModels.Popups
{
    /// <summary>
    /// Registered with its popup view; nothing navigates to it.
    /// </summary>
    public class SelectWorkingMaterialViewModel : BasePopupViewModel
    {
        public SelectWorkingMaterialViewModel(BaseServices baseServices) : base(baseServices)
        {
        }
    }
}
